/*
 * Polls a configured folder for printer CSV exports, copies the values of two data rows into IO
 * tags named by the header row, then moves each processed file to a backup folder. Start launches
 * two background loops: one handles files, and one prunes old backups every hour. Each loop
 * captures RunId and stops once _isStop is set or RunId no longer matches. Init must run before
 * Start, because it loads the settings both loops read.
 */
using ZALVIRIO.SCADA.IO.CustomHelper.Service;
using System.Data;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IO.CustomHelper.Extend;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute;
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.IO.GKGPrinter
{
    using Helper = ZALVIRIO.SCADA.IO.CustomHelper.Service.Helper;
    /// <summary>
    /// GKGPrinter通讯协议
    /// </summary>
    public class GKGPrinterDevice : VirtualDevice<GKGPrinterDevice>
    {


        /// <summary>
        /// Cleared by Init when no GKGPrinterDeviceSetting is found, which stops Start from
        /// launching either loop.
        /// </summary>
        private bool isValid = true;
        /// <summary>
        /// Set by Stop and reset by Start. Both loops test it only at the top of a pass, so they
        /// end after their current delay finishes.
        /// </summary>
        private bool _isStop = false;
        private GKGPrinterDeviceSetting GKGPrinterDeviceSetting { get; set; }



        public override void CreateDefaultAddresses()
        {
            IoTags.Add<ColumnEntity>("");
        }


        public override void Init()
        {
            base.Init();
            if (Enable)
            {
                // The 'as' cast yields null instead of throwing when the configuration is of
                // another type, which leads to the isValid branch below.
                GKGPrinterDeviceSetting = ProtocolConfig as GKGPrinterDeviceSetting;

                if (GKGPrinterDeviceSetting == null)
                {
                    isValid = false;
                    Logger.Info($"[{Name}]未找到协议配置GKGPrinterDeviceSetting");
                }
                else
                {
                    // Default addresses are created only in Designer run mode; in other modes the
                    // configured tag list is used as it stands.
                    if (ServerHostManager.GetServerHost().RunMode == RunMode.Designer)
                    {
                        base.CreateDefaultAddresses();
                    }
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
                    // Each loop keeps running only while RunId still equals this captured value.
                    var runId = RunId;
                    // The tasks are not awaited, so their failures are handled only by the
                    // try/catch inside each loop.
                    Task.Run(async () =>
                    {
                        await FileHandlerTask(runId);
                    });
                    Task.Run(async () =>
                    {
                        await DelFilesTask(runId);
                    });
                    Logger.Info($"[{Name}][{this.Description}]启动成功");
                }
            }
            catch (Exception e)
            {
                Logger.Fatal($"[{Name}]Start报错:{e}");
            }
        }


        private async Task DelFilesTask(int runId)
        {
            while (!_isStop && runId == RunId)
            {
                try
                {
                    if(Directory.Exists( GKGPrinterDeviceSetting.FloderPath_Bak))
                    {
                        var paths = Directory.GetFiles(GKGPrinterDeviceSetting.FloderPath_Bak).ToArray();
                        foreach(var path in paths)
                        {
                            // Locked files are skipped and checked again on the next hourly pass.
                            if(!Helper.IsFileLocked(path))
                            {
                                var lastWriteTime = File.GetLastWriteTime(path);
                                // The comparison is strictly greater than. With LogSaveDays 30, a
                                // file last written 30.5 days ago is deleted, while one written
                                // exactly 30 days ago is kept.
                                if((DateTime.Now- lastWriteTime).TotalDays> GKGPrinterDeviceSetting.LogSaveDays)
                                {
                                    Helper.FileDel(path, 3);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Fatal($"[{Name}]DelFiles报错:{e}");
                }
                finally
                {
                    // The delay sits in finally, so a failed pass still waits an hour instead of
                    // repeating at once.
                    await Task.Delay(TimeSpan.FromHours(1));
                }
            }
        }

        private async Task FileHandlerTask(int runId)
        {
            while (!_isStop && runId == RunId)
            {
                try
                {
                    IoTags["当前文件"].Value?.ToString();
                    // Only .CSV files whose path contains "GKG-PRINTER" are taken, ordered by
                    // creation time so the oldest export is handled first.
                    var paths = Directory.GetFiles(GKGPrinterDeviceSetting.FloderPath, "*.CSV")?.Where(u => { return u.Contains("GKG-PRINTER"); })?.OrderBy(u => { return File.GetCreationTime(u); })?.ToArray();
                    foreach (var path in paths)
                    {
                        // One timestamp is shared by every tag update for this file, so its values
                        // appear as a single sample.
                        var datime = DateTime.Now;
                        if (Helper.IsFileLocked(path))
                        {
                            // This exception ends the whole pass, not just this file. Because it
                            // is not an IOException, the catch skips the 10-minute wait and the
                            // file is tried again after ScanRate.
                            throw new Exception($"[{path}]正在被占用");
                        }

                        var lines = File.ReadAllLines(path);
                        IoTags["当前文件"].UpdateIoTagValue(path, (ushort)QualityStatus.Good, datime);
                        // Message is cleared before parsing so that an earlier "OK" or error text
                        // does not remain.
                        IoTags["Message"].UpdateIoTagValue("", (ushort)QualityStatus.Good, datime);
                        // Row 6 (zero-based) holds the column headers, and rows 7 and 8 hold the
                        // two data rows; a file without the header row goes to the backup folder.
                        var line = lines.ElementAtOrDefault(6);
                        if (line == null)
                        {
                            Logger.Error($"[{Name}]FileHandler报错:[{path}]无法获取列信息");
                            IoTags["Message"].UpdateIoTagValue($"[{path}]无法获取列信息", (ushort)QualityStatus.Good, datime);
                            Helper.FileCopy(path, GKGPrinterDeviceSetting.FloderPath_Bak);
                            Helper.FileDel(path, 3);
                            continue;
                        }

                        var columns = line.Split(',');
                        // Both data rows write to the same columns, so where a column appears in
                        // both, its tag ends up holding the row 8 value.
                        for (int i = 7;i < 9;i++)
                        {
                            var linei = lines[i];
                            var values = linei.Split(',');
                            for (int j = 0;j < values.Length;j++)
                            {
                                string column = columns[j];
                                // The null-conditional call skips any header whose tag lookup
                                // yields null.
                                IoTags[column]?.UpdateIoTagValue( values[j], (ushort)QualityStatus.Good, datime);
                            }
                        }

                        IoTags["Message"].UpdateIoTagValue("OK", (ushort)QualityStatus.Good, datime);

                        // The copy followed by the delete moves the file out of the scanned
                        // folder, so the next scan does not read it again.
                        Helper.FileCopy(path, GKGPrinterDeviceSetting.FloderPath_Bak);
                        Helper.FileDel(path, 3);
                        await Task.Delay(1000);
                    }
                        
                }
                catch (Exception e)
                {
                    Logger.Fatal($"[{Name}]FileHandler报错:{e.Message}");
                    IoTags["Message"].UpdateIoTagValue(e.Message, (ushort)QualityStatus.Good, DateTime.Now);
                    // These errors add a ten-minute wait before the ScanRate delay. With the
                    // default 2000 ms, the next pass after a missing folder starts about 10
                    // minutes 2 seconds later.
                    if(e is DirectoryNotFoundException || e is IOException)
                    {
                        await Task.Delay(new TimeSpan(0, 10, 0));
                    }
                }
                finally
                {
                    await Task.Delay(GKGPrinterDeviceSetting.ScanRate);
                }
            }
        }
        public override void Stop()
        {
            base.Stop();
            // The flag is set after base.Stop, and the cleanup loop may still sleep up to an hour
            // before it sees it.
            _isStop = true;
            Logger.Info($"设备[{Name}][{Description}]停止");
        }
    }
}
