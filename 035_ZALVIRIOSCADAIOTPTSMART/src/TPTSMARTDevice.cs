/*
 * Polls a configured folder for .dat files and splits each one into bracketed sections. It writes
 * each section's text into the tag of the same name, then copies the file to a backup folder and
 * deletes it. Start launches two unawaited loops, one that parses and one that prunes old backups
 * every hour. Each loop exits when Stop sets _isStop or when RunId no longer equals the value
 * captured at Start. When Init finds no TPTSMARTDeviceSetting, isValid is cleared and Start
 * launches neither loop.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.CustomHelper.Extend;
using ZALVIRIO.SCADA.IO.CustomHelper.Service;
using ZALVIRIO.SCADA.IO.TPTSMART.Model;
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.IO.TPTSMART
{
    using Helper = ZALVIRIO.SCADA.IO.CustomHelper.Service.Helper;
    public class TPTSMARTDevice : VirtualDevice<TPTSMARTDevice>
    {
        /// <summary>
        /// Cleared only by Init when the protocol config has the wrong type or is missing.
        /// </summary>
        bool isValid = true;        

        /// <summary>
        /// Both loops read this flag only at the top of each pass, so a loop ends only after its
        /// current work and delay finish.
        /// </summary>
        private bool _isStop { get; set; } = false;
        TPTSMARTDeviceSetting TPTSMARTDeviceSetting { get; set; }

        public override void CreateDefaultAddresses()
        {
            // The tags built from ColumnEntity are the ones FileHandlerTask later looks up by
            // Description text, such as "Message".
            this.IoTags.Add<ColumnEntity>("");
        }

        public override void Init()
        {
            base.Init();
            if (this.Enable)
            {
                this.TPTSMARTDeviceSetting = this.ProtocolConfig as TPTSMARTDeviceSetting;
                if (this.TPTSMARTDeviceSetting == null)
                {
                    isValid = false;
                    Logger.Info($"[{this.Name}]未找到协议配置DeviceSetting");
                    return;
                }
                if (ServerHostManager.GetServerHost().RunMode == RunMode.Designer)
                {
                    base.CreateDefaultAddresses();
                }
            }
        }

        public override void Start()
        {
            try
            {
                base.Start();
                if (this.isValid)
                {
                    // Each loop compares this captured value with RunId on every pass and exits
                    // once they differ.
                    var runId = RunId;
                    _isStop = false;
                    // Both loops run until Stop sets _isStop or a later Start replaces them; they are not awaited, so their
                    // failures only surface through the logger.
                    Task.Run(async () => { await FileHandlerTask(runId); });
                    Task.Run(async () => { await DelFilesTask(runId); });
                    Logger.Info($"[{this.Name}][{this.Description}]启动成功");
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"[{this.Name}]Start报错:{ex}");
            }
        }

        /// <summary>
        /// Deletes unlocked backup files whose last write is older than LogSaveDays. With the
        /// default of 30, a file last written 30.5 days ago is deleted and one written 29.9 days
        /// ago is kept.
        /// </summary>
        private async Task DelFilesTask(int runId)
        {
            while (!_isStop && runId == RunId)
            {
                try
                {
                    if (Directory.Exists(this.TPTSMARTDeviceSetting.FloderPath_Bak))
                    {
                        var bakFiles = Directory.GetFiles(this.TPTSMARTDeviceSetting.FloderPath_Bak).ToArray();
                        foreach (var file in bakFiles)
                        {
                            if (!Helper.IsFileLocked(file))
                            {
                                var lastWriteTime = File.GetLastWriteTime(file);
                                var days = (DateTime.Now - lastWriteTime).TotalDays;
                                if (days > this.TPTSMARTDeviceSetting.LogSaveDays)
                                {
                                    Helper.FileDel(file, 3);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error($"[{this.Name}]DelFiles报错:{ex}"); ;
                }
                finally
                {
                    // The hour's wait sits in finally, so a failed pass also waits before
                    // retrying, and Stop can take up to an hour to end this loop.
                    await Task.Delay(new TimeSpan(1, 0, 0));
                }
            }
        }
        private async Task FileHandlerTask(int runId)
        {
            while (!_isStop && runId == RunId)
            {
                try
                {
                    // Files are handled oldest-created first. A missing folder throws
                    // DirectoryNotFoundException, which leads to the ten-minute pause in the
                    // catch.
                    var files = Directory.GetFiles(this.TPTSMARTDeviceSetting.FloderPath, "*.dat")
                        .OrderBy(u => File.GetCreationTime(u)).ToArray();
                    foreach (var file in files)
                    {
                        var dataTime = DateTime.Now;
                        if (Helper.IsFileLocked(file))
                        {
                            // Throwing abandons the rest of this batch, not just this file.
                            // Because this is a plain Exception, the loop retries after ScanRate
                            // alone.
                            throw new Exception("[" + file + "]正在被占用");
                        }
                        var content = File.ReadAllText(file);

                        this.IoTags["当前文件"].UpdateIoTagValue(file, 1, dataTime);
                        // Message is blank while a file is being parsed and becomes "OK" only
                        // after every section has been written.
                        this.IoTags["Message"].UpdateIoTagValue("", 1, dataTime);

                        // Sections are separated by a blank line with either Windows or Unix line
                        // endings, and empty pieces are dropped. A blank line inside a section's
                        // body splits it, and the text after it is lost unless it starts with its
                        // own header.
                        var columns = content.Split(new[] { "\r\n\r\n", "\n\n" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var column in columns)
                        {
                            // Group 1 is the header text inside the brackets, and group 2 is
                            // everything after the header's line break. For example, "[Tape
                            // Feeder]\r\nA\r\nB" gives the tag name TapeFeeder and the value
                            // "A\r\nB".
                            Regex r = new Regex(@"\[([^\]]+)\]\r?\n([\s\S]+)");
                            Match mr = r.Match(column);
                            if (mr.Success)
                            {
                                string tagName = mr.Groups[1].Value?.Replace(" ", "");
                                string value = mr.Groups[2].Value;
                                this.IoTags[tagName]?.UpdateIoTagValue(value, 1, dataTime);
                            }
                        }

                        this.IoTags["Message"].UpdateIoTagValue("OK", 1, dataTime);
                        // The copy comes before the delete so that the backup is made before the
                        // source is removed.
                        Helper.FileCopy(file, this.TPTSMARTDeviceSetting.FloderPath_Bak);
                        Helper.FileDel(file, 3);
                        await Task.Delay(1000);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error($"[{this.Name}]FileHandler报错:{ex}");
                    this.IoTags["Message"]?.UpdateIoTagValue(ex.Message, 1, DateTime.Now);
                    // Missing folders and IO errors add a ten-minute pause on top of ScanRate.
                    // Other failures, including the locked-file exception, retry after ScanRate
                    // alone.
                    if (ex is DirectoryNotFoundException || ex is IOException)
                    {
                        await Task.Delay(new TimeSpan(0, 10, 0));
                    }
                }
                finally
                {
                    // Task.Delay(int) takes milliseconds, so the default ScanRate of 2000 leaves a
                    // two-second gap between scans.
                    await Task.Delay(this.TPTSMARTDeviceSetting.ScanRate);
                }
            }
        }

        public override void Stop()
        {
            base.Stop();
            // Setting the flag does not interrupt a pass in progress: a file being parsed is
            // finished, and any pending delay runs out before the loops exit.
            _isStop = true;
            Logger.Fatal("设备[" + this.Name + "][" + this.Description + "]停止");
        }
    }
}
