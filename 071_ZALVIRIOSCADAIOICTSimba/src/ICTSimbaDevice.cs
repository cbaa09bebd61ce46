/*
 * Polls a configured folder for .dcl files, oldest creation time first, and publishes the
 * comma-separated fields of each file's first line to string tags; it then copies the file to a
 * backup folder and deletes it. A second loop runs hourly and deletes backup files older than
 * LogSaveDays. Init casts the protocol config, and if it is missing Start launches neither loop.
 * Both loops capture RunId at Start and exit when _isStop is set or RunId no longer matches.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.CustomHelper.Extend;
using ZALVIRIO.SCADA.IO.CustomHelper.Service;
using ZALVIRIO.SCADA.IO.ICTSimba.Model;
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.IO.ICTSimba
{
    using Helper = ZALVIRIO.SCADA.IO.CustomHelper.Service.Helper;
    public class ICTSimbaDevice : VirtualDevice<ICTSimbaDevice>
    {
        /// <summary>
        /// Starts true and is cleared only when Init finds no ICTSimbaDeviceSetting; Start checks
        /// it before launching the loops.
        /// </summary>
        private bool isValid = true;

        /// <summary>
        /// Set by Stop and reset by Start; both loops test it only at the top of each iteration, so
        /// they end after their current delay.
        /// </summary>
        private bool _isStop = false;

        private ICTSimbaDeviceSetting ICTSimbaDeviceSetting { get; set; }

        public override void CreateDefaultAddresses()
        {
            // The tag keys FileHandlerTask looks up match the Description texts on ColumnEntity's
            // properties.
            IoTags.Add<ColumnEntity>("");
        }
        public override void Init()
        {
            base.Init();
            if (Enable)
            {
                // The as cast gives null when the config is of another type, which lands in the
                // invalid branch.
                ICTSimbaDeviceSetting = ProtocolConfig as ICTSimbaDeviceSetting;
                if (ICTSimbaDeviceSetting == null)
                {
                    isValid = false;
                    Logger.Info($"[{Name}]未找到协议配置{nameof(ICTSimbaDeviceSetting)}");
                    return;
                }
                if (ServerHostManager.GetServerHost().RunMode == RunMode.Designer)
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
                    // Copied into a local so each loop compares against the RunId current when it
                    // was launched.
                    var runId = RunId;
                    Task.Run(async () => { await FileHandlerTask(runId); });
                    Task.Run(async () => { await DelFilesTask(runId); });
                    Logger.Info($"[{Name}][{Description}]启动成功");
                }
            }
            catch (Exception e)
            {
                Logger.Error($"[{Name}]Start报错:{e}");
            }
        }

        /// <summary>
        /// Every hour, deletes files in the backup folder whose last write is more than LogSaveDays
        /// old, skipping locked ones; e.g. with 30 days, a file written 30.5 days ago is deleted
        /// and one written 29 days ago is kept. A missing folder just waits for the next round.
        /// </summary>
        private async Task DelFilesTask(int runId)
        {
            while (!_isStop && runId == RunId)
            {
                try
                {
                    if (Directory.Exists(ICTSimbaDeviceSetting.FloderPath_Bak))
                    {
                        var files = Directory.GetFiles(ICTSimbaDeviceSetting.FloderPath_Bak).ToArray();
                        foreach (var item in files)
                        {
                            if (Helper.IsFileLocked(item)) continue;
                            var dt = File.GetLastWriteTime(item);
                            if ((DateTime.Now - dt).TotalDays > ICTSimbaDeviceSetting.LogSaveDays)
                            {
                                Helper.FileDel(item, 3);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Error($"[{Name}]DelFiles报错:{e}");
                }
                finally
                {
                    // Runs after errors too, so a failing scan never loops without pause.
                    await Task.Delay(TimeSpan.FromHours(1));
                }
            }
        }
        /// <summary>
        /// Processes every .dcl file found in one pass, then waits ScanRate milliseconds before
        /// rescanning; errors are logged and written to the Message tag.
        /// </summary>
        private async Task FileHandlerTask(int runId)
        {
            while (!_isStop && runId == RunId)
            {
                try
                {
                    var curFile = IoTags["当前文件"].Value?.ToString();
                    // Only the top folder is searched, and sorting by creation time handles the
                    // oldest files first.
                    var files = Directory.GetFiles(ICTSimbaDeviceSetting.FloderPath, "*.dcl").OrderBy(u => File.GetCreationTime(u)).ToArray();
                    foreach (var item in files)
                    {
                        var dt = DateTime.Now;
                        // A locked file aborts the whole pass, so the remaining files wait for the
                        // next scan; this plain Exception is not an IOException and gets no
                        // ten-minute back-off.
                        if (Helper.IsFileLocked(item))
                        {
                            throw new Exception("[" + item + "]正在被占用");
                        }
                        // An empty file, or one whose first line has fewer than ten fields, is
                        // moved to the backup folder without updating the column tags.
                        var contens = File.ReadLines(item).FirstOrDefault();
                        var arr = contens?.Split(',');
                        if (arr == null || arr.Length < 10)
                        {
                            Logger.Error("[" + Name + "]文件格式错误:" + item);
                            IoTags["Message"].UpdateIoTagValue("[" + item + "]文件格式错误", 1, dt);
                            Helper.FileCopy(item, ICTSimbaDeviceSetting.FloderPath_Bak);
                            Helper.FileDel(item, 3);
                            continue;
                        }
                        // Message is cleared before the columns are written and set to OK after,
                        // so an empty Message marks an update in progress.
                        IoTags["当前文件"].UpdateIoTagValue(item, 1, dt);
                        IoTags["Message"].UpdateIoTagValue("", 1, dt);
                        IoTags["FirstColumn"].UpdateIoTagValue(arr[0], 1, dt);
                        IoTags["SecondColumn"].UpdateIoTagValue(arr[1], 1, dt);
                        IoTags["ThirdColumn"].UpdateIoTagValue(arr[2], 1, dt);
                        IoTags["FourthColumn"].UpdateIoTagValue(arr[3], 1, dt);
                        IoTags["FifthColumn"].UpdateIoTagValue(arr[4], 1, dt);
                        IoTags["SixthColumn"].UpdateIoTagValue(arr[5], 1, dt);
                        IoTags["SeventhColumn"].UpdateIoTagValue(arr[6], 1, dt);
                        IoTags["EighthColumn"].UpdateIoTagValue(arr[7], 1, dt);
                        IoTags["NinthColumn"].UpdateIoTagValue(arr[8], 1, dt);
                        IoTags["TenthColumn"].UpdateIoTagValue(arr[9], 1, dt);
                        // Columns eleven to fifteen are optional; e.g. a 12-field line fills
                        // Eleventh and Twelfth and blanks Thirteenth to Fifteenth.
                        IoTags["EleventhColumn"].UpdateIoTagValue(arr.Length > 10 ? arr[10] : "", 1, dt);
                        IoTags["TwelfColumn"].UpdateIoTagValue(arr.Length > 11 ? arr[11] : "", 1, dt);
                        IoTags["ThirteenthColumn"].UpdateIoTagValue(arr.Length > 12 ? arr[12] : "", 1, dt);
                        IoTags["FourteenthColumn"].UpdateIoTagValue(arr.Length > 13 ? arr[13] : "", 1, dt);
                        IoTags["FifteenthColumn"].UpdateIoTagValue(arr.Length > 14 ? arr[14] : "", 1, dt);
                        IoTags["Message"].UpdateIoTagValue("OK", 1, dt);
                        // The copy comes before the delete, so the file leaves the watched folder
                        // only after it is backed up.
                        Helper.FileCopy(item, ICTSimbaDeviceSetting.FloderPath_Bak);
                        Helper.FileDel(item, 3);
                        // Keeps each file's values on the tags for at least one second before the
                        // next file overwrites them.
                        await Task.Delay(1000);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("[" + Name + "]FileHandler报错:" + ex.Message);
                    IoTags["Message"].UpdateIoTagValue(ex.Message, 1, DateTime.Now);
                    // DirectoryNotFoundException derives from IOException; either adds a
                    // ten-minute wait on top of the ScanRate delay.
                    if (ex is DirectoryNotFoundException || ex is IOException)
                    {
                        await Task.Delay(TimeSpan.FromMinutes(10));
                    }
                }
                finally
                {
                    // Task.Delay takes milliseconds here, so the default 2000 gives two seconds
                    // between scans.
                    await Task.Delay(ICTSimbaDeviceSetting.ScanRate);
                }
            }
        }


        public override void Stop()
        {
            // Only sets the flag; DelFilesTask may keep sleeping up to an hour before it notices.
            base.Stop();
            _isStop = true;
            Logger.Fatal($"设备[{Name}][{Description}]停止");
        }
    }
}
