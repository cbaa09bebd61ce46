/*
 * Polls a configured folder for CSV files, writes the first five fields of each data row to tags,
 * then copies each processed file into a backup folder and deletes the original. Init must run
 * first, because it resolves the protocol setting and marks the device invalid when the setting is
 * missing, and Start then launches nothing. Start runs two unawaited loops tied to the current
 * RunId. One rescans the folder every ScanRate milliseconds. The other deletes backup files older
 * than LogSaveDays once an hour.
 */
using ZALVIRIO.SCADA.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.IO.CustomHelper.Extend;
using ZALVIRIO.SCADA.IO.CustomHelper.Service;
using System.IO;
using ZALVIRIO.SCADA.Common.Log;
using System.Text;
using System.Linq;
using System.Data;
using ZALVIRIO.SCADA.IO.BRAVOVO.Model;

namespace ZALVIRIO.SCADA.IO.BRAVOVO
{
    using Log = ZALVIRIO.SCADA.Common.Log;
    using Helper = ZALVIRIO.SCADA.IO.CustomHelper.Service.Helper;
    public class BRAVOVODevice : VirtualDevice<BRAVOVODevice>
    {
        /// <summary>
        /// Starts true and is cleared only by Init when the setting is missing.
        /// </summary>
        bool isValid = true;
        /// <summary>
        /// Start clears this flag and Stop sets it. Each loop checks it only between passes, so a
        /// stop takes effect after the current delay ends, which can be up to an hour for cleanup.
        /// </summary>
        private bool _isStop;
        private BRAVOVODeviceSetting BRAVOVODeviceSetting { get; set; }
        public override void CreateDefaultAddresses()
        {
            this.IoTags.Add<ColumnEntity>("");
        }

        public override void Init()
        {
            base.Init();

            if (Enable == true)
            {
                BRAVOVODeviceSetting = this.ProtocolConfig as BRAVOVODeviceSetting;
                if (BRAVOVODeviceSetting == null)
                {
                    this.isValid = false;
                    Log.Logger.Info($"[{Name}]未找到协议配置FCTYLDeviceSetting");
                    return;
                }

                // Default addresses are created only in designer mode.
                if (ServerHostManager.GetServerHost().RunMode == RunMode.Designer)
                {
                    this.CreateDefaultAddresses();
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
                    // Each loop compares this captured value with RunId on every pass and exits
                    // once they differ, so loops from an earlier Start end when RunId moves on.
                    var runId = RunId;
                    var task = Task.Run(async () =>
                    {
                        await New_FileHandlerTask(runId);
                    });
                    var task2 = Task.Run(async () =>
                    {
                        await DelFilesTask(runId);
                    });
                    Log.Logger.Info($"[{Name}][{Description}]启动成功");
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Info($"[{Name}]Start报错:{ex}");
            }


        }
        private async Task DelFilesTask(int runId)
        {
            while (!_isStop && runId == RunId)
            {
                try
                {
                    if (Directory.Exists(BRAVOVODeviceSetting.FloderPath_Bak))
                    {
                        var files = Directory.GetFiles(BRAVOVODeviceSetting.FloderPath_Bak).ToArray();
                        foreach (var file in files)
                        {
                            // Locked files are skipped until the next hourly pass.
                            if (!Helper.IsFileLocked(file))
                            {
                                DateTime dtLastWrite = File.GetLastWriteTime(file);
                                // With LogSaveDays 30, a file last written 30.5 days ago is
                                // deleted, while one exactly 30 days old is kept.
                                if ((DateTime.Now - dtLastWrite).TotalDays > BRAVOVODeviceSetting.LogSaveDays)
                                {
                                    Helper.FileDel(file, 3);
                                }
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Logger.Error($"[{Name}]DelFiles报错:{ex}");
                }
                finally
                {
                    // The delay sits in finally, so the loop also waits an hour after an error.
                    await Task.Delay(new TimeSpan(1, 0, 0));
                }
            }
        }
        private async Task New_FileHandlerTask(int runId)
        {
            while (!_isStop && runId == RunId)
            {
                try
                {
                    //读取目录的下的所有CSV文件
                    foreach (var csvFile in Directory.EnumerateFiles(BRAVOVODeviceSetting.FloderPath, "*.CSV"))
                    {
                        var dtNow = DateTime.Now;
                        // These indexer keys are the Description texts declared on ColumnEntity.
                        IoTags["当前文件"].UpdateIoTagValue(csvFile, 1, dtNow);

                        // Throwing here ends the whole pass. The exception is not an IOException,
                        // so only the ScanRate wait applies, and the file is retried on the next
                        // pass.
                        if (Helper.IsFileLocked(csvFile))
                        {
                            throw new Exception($"[{csvFile}]正在被占用");
                        }
                        // Message is emptied before reading and set to "OK" afterwards, so it
                        // stays empty when reading fails partway.
                        IoTags["Message"].UpdateIoTagValue("", 1, dtNow);

                        // With lastReadLine 0, every line after the header reaches the callback.
                        // Each row overwrites the same tags with the timestamp dtNow, so only the
                        // last row's values remain. Short rows yield null through
                        // ElementAtOrDefault.
                        ReadCsv(csvFile, 0, (ColArr, rowArr, DataRow) =>
                        {

                            IoTags["产品条码"].UpdateIoTagValue(rowArr.ElementAtOrDefault(0), 1, dtNow);
                            IoTags["测试结果"].UpdateIoTagValue(rowArr.ElementAtOrDefault(1), 1, dtNow);
                            IoTags["时间"].UpdateIoTagValue(rowArr.ElementAtOrDefault(2), 1, dtNow);
                            IoTags["上电"].UpdateIoTagValue(rowArr.ElementAtOrDefault(3), 1, dtNow);
                            IoTags["烧录"].UpdateIoTagValue(rowArr.ElementAtOrDefault(4), 1, dtNow);
                        });
                        IoTags["Message"].UpdateIoTagValue("OK", 1, dtNow);

                        // Copying before deleting keeps the data when the delete fails.
                        Helper.FileCopy(csvFile, BRAVOVODeviceSetting.FloderPath_Bak);
                        Helper.FileDel(csvFile, 3);
                    }

                }
                catch (Exception ex)
                {
                    Log.Logger.Error($"[{Name}]FileHandler报错:{ex.Message}");
                    // A missing directory or an IO error adds a ten-minute wait on top of
                    // ScanRate.
                    if (ex is DirectoryNotFoundException || ex is IOException)
                    {
                        await Task.Delay(new TimeSpan(0, 10, 0));
                    }
                }
                finally
                {
                    await Task.Delay(BRAVOVODeviceSetting.ScanRate);
                }
            }
        }
        public void ReadCsv(string filePath, int lastReadLine, Action<List<string>, string[], int> processRow)
        {
            // FileShare.ReadWrite allows opening a file that another process still has open for
            // writing.
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {

                using (StreamReader sr = new StreamReader(fs, Encoding.Default))
                {
                    string strLine = sr.ReadLine();
                    int rowCount = 0;
                    List<string> ColArr = new List<string>();
                    while (strLine != null)
                    {
                        if (rowCount == 0)
                        {
                            ColArr = strLine.Split(',').ToList();
                            rowCount++;
                        }
                        else if (rowCount <= lastReadLine)
                        {
                            rowCount++;
                        }
                        else
                        {
                            //数据区
                            string[] rowArr = strLine.Split(',');
                            processRow(ColArr, rowArr, rowCount);
                            rowCount++;
                        }
                        strLine = sr.ReadLine();
                    }

                }
            }
        }

        public override void Stop()
        {
            base.Stop();
            // The flag is set after base.Stop, and the loops see it on their next check.
            _isStop = true;
            Log.Logger.Info($"设备[{this.Name}][{this.Description}]停止");
        }

    }



}
