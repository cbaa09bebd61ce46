/*
 * Polls a folder for ".sta" text files, parses each line into IO tag values, then moves the file
 * to a backup folder. A second loop deletes backup files older than the retention period. Init
 * must run before Start: it loads the settings, and if they are missing, Start launches neither
 * loop. Both loops share the settings and `_isStop`, and each stops once Stop is called or RunId
 * no longer equals the value captured at Start.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IO.CustomHelper.Extend;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.CustomHelper.Service;
using ZALVIRIO.SCADA.IO.JTE800.Model;

namespace ZALVIRIO.SCADA.IO.JTE800
{
    using Helper = ZALVIRIO.SCADA.IO.CustomHelper.Service.Helper;
    public class JTE800Device : VirtualDevice<JTE800Device>
    {
        /// <summary>
        /// Set to false by Init when no JTE800DeviceSetting is configured; Start then skips both
        /// loops.
        /// </summary>
        bool isValid = true;
        private bool _isStop;

        /// <summary>
        /// Cast from ProtocolConfig in Init and read on every pass of both background loops.
        /// </summary>
        private JTE800DeviceSetting JTE800DeviceSetting { get; set; }

        public override void CreateDefaultAddresses()
        {
            IoTags.Add<ColumnEntity>();
        }
        public override void Init()
        {
            base.Init();
            if (Enable)
            {
                JTE800DeviceSetting = ProtocolConfig as JTE800DeviceSetting;
                if (JTE800DeviceSetting == null)
                {
                    isValid = false;
                    Logger.Info($"[{Name}]未找到协议配置JTE800DeviceSetting");
                    return;
                }

                // Default tags are created only in designer mode, so the tags exist for
                // configuration.
                if (Common.ServerHostManager.GetServerHost().RunMode == RunMode.Designer)
                {
                    CreateDefaultAddresses();
                }
            }
        }
        public override void Start()
        {
            try
            {
                base.Start();
                if (isValid)
                {
                    _isStop = false;
                    // Each loop compares this captured value with the current RunId on every pass
                    // and exits when they differ, so loops from an earlier start end.
                    var runId = RunId;
                    Task.Run(async () => { await FileHandlerTask(runId); });
                    Task.Run(async () => { await DelFilesTask(runId); });
                    Logger.Info($"[{Name}][{Description}]启动成功");
                }
            }
            catch (Exception ex)
            {
                Logger.Info($"[{Name}]Start报错:{ex}");
            }
        }

        /// <summary>
        /// Runs one pass per hour and skips locked files. Age is measured from the last write time,
        /// and the check is strict: with LogSaveDays 30, a file 30.5 days old is deleted and one
        /// exactly 30 days old is kept.
        /// </summary>
        async Task DelFilesTask(int runId)
        {
            while (!_isStop && runId == RunId)
            {
                try
                {
                    if (Directory.Exists(JTE800DeviceSetting.FloderPath_Bak))
                    {
                        var fileNames = Directory.GetFiles(JTE800DeviceSetting.FloderPath_Bak).ToArray();
                        foreach (var fileName in fileNames)
                        {
                            if (!Helper.IsFileLocked(fileName))
                            {
                                var time = File.GetLastWriteTime(fileName);
                                if ((DateTime.Now - time).TotalDays > JTE800DeviceSetting.LogSaveDays)
                                {
                                    Helper.FileDel(fileName);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error($"[{Name}]DelFiles报错:{ex}");
                }
                finally
                {
                    // Placed in finally so the hourly wait also happens after an error, which
                    // keeps a failing folder from being retried in a tight loop.
                    await Task.Delay(new TimeSpan(1, 0, 0));
                }
            }
        }

        async Task FileHandlerTask(int runId)
        {

            while (!_isStop && runId == RunId)
            {
                try
                {
                    var curmdb = IoTags["当前文件"].Value?.ToString();

                    // Files are handled oldest first, ordered by creation time.
                    var files = Directory.GetFiles(JTE800DeviceSetting.FloderPath, "*.sta").OrderBy(u => File.GetCreationTime(u)).ToArray();
                    foreach (var _fileName in files)
                    {
                        DateTime timestamp = DateTime.Now;
                        if (Helper.IsFileLocked(_fileName))
                        {
                            // Throwing ends the whole pass, so the remaining files wait for the
                            // next pass after ScanRate.
                            throw new Exception($"[{_fileName}]正在被占用");
                        }
                        IoTags["当前文件"].UpdateIoTagValue(_fileName);
                        // Message is cleared before parsing and set to OK only after every line of
                        // the file has been read.
                        IoTags["Message"].UpdateIoTagValue("");
                        var lines = File.ReadLines(_fileName, System.Text.Encoding.Default).ToList();
                        for (int i = 0; i < lines.Count; i++)//JTE-800
                        {
                            // Splits on spaces and drops empty tokens, so runs of spaces act as
                            // one separator.
                            var line = lines[i].Split(' ').Where(x => x != "").ToList();
                            if (line.Count == 0) continue;
                            if (line[0] == "运输马达:")
                            {
                                // Builds "a:b,c:d" from tokens 1–4 of the motor line.
                                IoTags["运输马达"]?.UpdateIoTagValue($"{line[1]}:{line[2]},{line[3]}:{line[4]}", QualityStatus.Good, timestamp);
                                continue;
                            }                               
                            if (line[0].Contains("温区名:") && line.Where(x => x == "实际值").Count() > 0)
                            {
                                // The tag name joins tokens 1 and 2; for example, tokens "Zone"
                                // and "1" address the Zone1 tag.
                                var io = IoTags[line[1] + line[2]];
                                if (io == null) continue;
                                io.UpdateIoTagValue($"{line[3]}:{line[4]},{line[5]}:{line[6]}", QualityStatus.Good, timestamp);
                            }
                            else
                            {
                                // Other lines are read as key/value pairs: tokens 0:1, 2:3 and so
                                // on. The key has its colons stripped, an unpaired trailing token
                                // is ignored, and unknown keys are skipped.
                                for (int j = 0; j < line.Count; j++)
                                {
                                    if (j % 2 == 1)
                                    {
                                        IoTags[line[j - 1].Replace(":", "")]?.UpdateIoTagValue(line[j], QualityStatus.Good, timestamp);
                                    }
                                }
                            }
                        }

                        IoTags["Message"].UpdateIoTagValue($"OK");

                        // The copy lands in the backup folder that DelFilesTask prunes; the source
                        // is deleted after the copy.
                        Helper.FileCopy(_fileName, JTE800DeviceSetting.FloderPath_Bak);
                        Helper.FileDel(_fileName);

                        await Task.Delay(1000);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error($"[{Name}]FileHandler报错:{ex.Message}");
                    IoTags["Message"]?.UpdateIoTagValue($"{ex.Message}");
                    // A missing folder or an IO error adds a 10-minute wait on top of the ScanRate
                    // delay.
                    if (ex is DirectoryNotFoundException || ex is IOException)
                    {
                        await Task.Delay(new TimeSpan(0, 10, 0));
                    }
                }
                finally
                {
                    // ScanRate is in milliseconds and applies after every pass, including failed
                    // ones.
                    await Task.Delay(JTE800DeviceSetting.ScanRate);
                }
            }
        }
        public override void Stop()
        {
            base.Stop();
            // The loops see this flag only when they next check their while condition, so each
            // exits after its current delay.
            _isStop = true;
            Logger.Info($"设备[{Name}][{Description}]停止");
        }

    }
}
