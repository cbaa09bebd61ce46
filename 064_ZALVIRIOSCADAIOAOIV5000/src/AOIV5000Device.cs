/*
 * Watches a configured folder for CSV files and copies each line's value into the device's tags,
 * then copies the file to a backup folder and deletes the original. A second loop deletes backup
 * files older than a set number of days. Init loads the setting from ProtocolConfig and clears
 * isValid when it is missing, and Start launches both loops only while isValid holds. Both loops
 * share _isStop and compare a captured RunId, so Stop or a changed RunId ends them at their next
 * check.
 */
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.CustomHelper.Extend;
using ZALVIRIO.SCADA.IO.CustomHelper.Service;
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.IO.AOIV5000
{
    using Helper = ZALVIRIO.SCADA.IO.CustomHelper.Service.Helper;
    public class AOIV5000Device : VirtualDevice<AOIV5000Device>
    {
        /// <summary>
        /// Filled by Init when Enable is true; both background loops read folder paths, ScanRate
        /// and LogSaveDays from it.
        /// </summary>
        private AOIV5000DeviceSetting AOIV5000DeviceSetting { get; set; }

        public override void CreateDefaultAddresses()
        {
            // ColumnEntity's Description texts are the same strings FileHandlerTask uses as tag
            // keys, such as "当前文件", "Message" and "行31".
            IoTags.Add<Model.ColumnEntity>();
        }
        #region 通用方法
        /// <summary>
        /// Stays true unless Init finds no AOIV5000DeviceSetting; Start checks it before launching
        /// the loops.
        /// </summary>
        private bool isValid = true;
        public override void Init()
        {
            base.Init();
            if (Enable)
            {
                AOIV5000DeviceSetting = ProtocolConfig as AOIV5000DeviceSetting;
                if (AOIV5000DeviceSetting == null)
                {
                    isValid = false;
                    Logger.Info($"[{Name}]未找到协议配置AOIV5000DeviceSetting");
                    return;
                }
                // Tags are only created in Designer run mode.
                if (Common.ServerHostManager.GetServerHost().RunMode == Common.RunMode.Designer)
                {
                    CreateDefaultAddresses();
                }
            }
        }
        /// <summary>
        /// Start clears this and Stop sets it; the loops test it only at the top of each pass, so a
        /// loop sleeping in its delay (up to an hour for DelFilesTask) ends after that delay.
        /// </summary>
        private bool _isStop = false;
        public override void Start()
        {
            try
            {
                base.Start();
                if (isValid)
                {
                    _isStop = false;
                    // Each loop keeps this copy and exits once RunId no longer equals it, so loops
                    // from an earlier start stop on their own.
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
        /// Once an hour, deletes unlocked files in the backup folder whose last write time is more
        /// than LogSaveDays ago; a missing folder is skipped without error.
        /// </summary>
        private async Task DelFilesTask(int runId)
        {
            while (!_isStop && runId == RunId)
            {
                try
                {
                    if (Directory.Exists(AOIV5000DeviceSetting.FloderPath_Bak))
                    {
                        var fileFullNames = Directory.GetFiles(AOIV5000DeviceSetting.FloderPath_Bak).ToArray();
                        foreach (var fileFullName in fileFullNames)
                        {
                            if (!Helper.IsFileLocked(fileFullName))
                            {
                                DateTime time = File.GetLastWriteTime(fileFullName);
                                // With LogSaveDays 30, a file last written 30.5 days ago gives
                                // 30.5 > 30 and is deleted; one exactly 30 days old is kept.
                                if ((DateTime.Now - time).TotalDays > AOIV5000DeviceSetting.LogSaveDays)
                                {
                                    Helper.FileDel(fileFullName, 3);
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
                    // The wait sits in finally, so a pass that throws also waits an hour before
                    // retrying.
                    await Task.Delay(TimeSpan.FromHours(1));
                }
            }
        }

        /// <summary>
        /// Processes every CSV in FloderPath each pass, oldest creation time first, pausing one
        /// second between files and ScanRate milliseconds between passes.
        /// </summary>
        private async Task FileHandlerTask(int runId)
        {
            while (!_isStop && runId == RunId)
            {
                try
                {
                    var curFileName = IoTags["当前文件"].Value?.ToString();
                    var fileFullNames = Directory.GetFiles(AOIV5000DeviceSetting.FloderPath, "*.csv").OrderBy(u => File.GetCreationTime(u)).ToArray();
                    foreach (var fileFullName in fileFullNames)
                    {
                        // One timestamp is shared by every tag written from this file.
                        DateTime curTime = DateTime.Now;
                        if (Helper.IsFileLocked(fileFullName))
                        {
                            // Throwing here abandons the rest of this pass; the locked file stays
                            // in place and is tried again on the next pass.
                            throw new Exception($"[{fileFullName}]正在被占用");
                        }
                        // Message is blanked before parsing and set to "OK" only after every line
                        // is applied, so a failure partway leaves the exception text instead.
                        IoTags["当前文件"].UpdateIoTagValue(fileFullName, 0 + 1, DateTime.Now);
                        IoTags["Message"].UpdateIoTagValue("", 0 + 1, DateTime.Now);
                        var lines = File.ReadAllLines(fileFullName, Encoding.Default);
                        for (int i = 0; i < lines.Length; i++)
                        {
                            if (!string.IsNullOrEmpty(lines[i]))
                            {
                                // All text after the first colon becomes the
                                // value. "BeginTime:10:30" yields "10:30".
                                var columns = lines[i].Split(new[] { ':' }, 2);
                                if (columns.Length > 1)
                                {
                                    // If the lookup yields null, the null-conditional call skips
                                    // the line.
                                    IoTags[columns[0]]?.UpdateIoTagValue(columns[1], 0 + 1, curTime);
                                }
                                else
                                {
                                    // Lines with no colon are keyed by their zero-based index: the
                                    // 32nd line of a file (i = 31) goes to "行31".
                                    IoTags["行" + i]?.UpdateIoTagValue(lines[i], 0 + 1, curTime);
                                }
                            }
                        }
                        IoTags["Message"].UpdateIoTagValue("OK", 0 + 1, DateTime.Now);
                        // Copy comes before delete; if the copy throws, the original is not
                        // deleted and is read again on a later pass.
                        Helper.FileCopy(fileFullName, AOIV5000DeviceSetting.FloderPath_Bak);
                        Helper.FileDel(fileFullName, 3);
                        await Task.Delay(1000);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error($"[{Name}]FileHandler报错:{ex.Message}");
                    IoTags["Message"]?.UpdateIoTagValue(ex.Message, 0 + 1, DateTime.Now);
                    // DirectoryNotFoundException derives from IOException, so a missing folder
                    // waits ten minutes plus ScanRate; the locked-file exception above is a plain
                    // Exception and waits only ScanRate.
                    if(ex is DirectoryNotFoundException || ex is IOException)
                    {
                        await Task.Delay(TimeSpan.FromMinutes(10));
                    }
                }
                finally
                {
                    await Task.Delay(AOIV5000DeviceSetting.ScanRate);
                }
            }
        }
        public override void Stop()
        {
            base.Stop();
            _isStop = true;
            Logger.Info($"设备[{Name}][{Description}]停止");
        }
        #endregion
    }
}
