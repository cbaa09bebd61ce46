/*
 * Polls front and back inspection folders for CSV exports on a background thread and pushes each
 * new row into tags prefixed 正检 or 背检. Init loads the settings and marks the device invalid if
 * they are missing. Start then opens the per-device position file and launches FileHandler, which
 * calls Analysis for each side every ScanRate seconds. Analysis records the last pushed row's ID
 * and time through FileParsePositionService so later passes skip rows already pushed.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute;
using ZALVIRIO.SCADA.IO.CustomHelper.Extend;
using ZALVIRIO.SCADA.IO.CustomHelper.Service;
using ZALVIRIO.SCADA.IO.ZHENGBEI.Model;
using ZALVIRIO.SCADA.IO.ZHENGBEI.Service;
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace ZALVIRIO.SCADA.IO.ZHENGBEI
{
    public class ZHENGBEIDevice : VirtualDevice<ZHENGBEIDevice>
    {
        //是否加载成功
        private bool isValid = true;

        private ZHENGBEIDeviceSetting ZHENGBEIDeviceSetting { get; set; }
        public FileParsePositionService FileParsePositionService { get; set; }
     
        /// <summary>
        /// The worker loop ends when _isStop is set or RunId changes; both are checked at the top
        /// of each pass.
        /// </summary>
        private Thread _thread;
        private bool _isStop;
        /// <summary>
        /// Registers both tag sets; Init calls it only when the host runs in designer mode.
        /// </summary>
        public override void CreateDefaultAddresses()
        {

            #region 默认标签
            IoTags.Add<FENDAREX_AOITEST>("");
            IoTags.Add<FENDAREX_AOITEST_BEI>("");
            #endregion
        }

        public override void Init()
        {
            base.Init();
            if (Enable)
            {
                // The as-cast yields null for a configuration of another type; isValid then
                // becomes false and Start launches no worker.
                ZHENGBEIDeviceSetting = ProtocolConfig as ZHENGBEIDeviceSetting;
                if (ZHENGBEIDeviceSetting == null)
                {
                    isValid = false;
                    Logger.Error("未找到协议配置ZHENGBEIDeviceSetting");
                    return;
                }

                if (ServerHostManager.GetServerHost().RunMode == RunMode.Designer)
                    CreateDefaultAddresses();
            }
        }

        public override void Start()
        {
            try
            {
                base.Start();
                if (isValid)
                {
                    //文件解析位置文件
                    var dllPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    // The position file is <assembly folder>/FileParsePosition/<device name>.json.
                    // If the constructor throws, the catch below logs it and no thread starts.
                    FileParsePositionService = new FileParsePositionService(Path.Combine(dllPath, "FileParsePosition"), Name + ".json");

                    _isStop = false;
                    // With the RunId captured here, FileHandler exits once the device's RunId
                    // changes, even if a later Start has reset _isStop.
                    var runId = RunId;
                    this._thread = new Thread(() => FileHandler(runId)) { IsBackground = true };
                    this._thread.Start();
                    Logger.Info("[" + Name + "][" + Description + "]启动成功");
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"{Name},{ex}");
            }
        }

        private void FileHandler(int runId)
        {
            while (!_isStop && runId == RunId)
            {
                string tDay;
                Regex fileNameRegex;
                List<string> fileFolderList;

                tDay = DateTime.Now.ToString("yyyyMMdd");
                // Up to 08:30 the 20.5 folder is taken from the previous day: at 07:00 tDay is
                // yesterday's date, at 09:00 it is today's. The 8.5 folder always uses today's
                // date.
                if (DateTime.Now <= DateTime.Now.Date.AddHours(8.5))
                {
                    tDay = DateTime.Now.AddDays(-1).ToString("yyyyMMdd");
                }
                //正检
                fileNameRegex = new Regex(@"DataCellInfoGARRILIO6D-N182-16BB-.*F[.]csv", RegexOptions.IgnoreCase);
                fileFolderList = new List<string>
                    {
                        Path.Combine(ZHENGBEIDeviceSetting.ZhengFloderPath, $"{DateTime.Now:yyyyMMdd}", "8.5"),
                        Path.Combine(ZHENGBEIDeviceSetting.ZhengFloderPath, tDay, "20.5")
                    };
                Analysis(fileNameRegex,fileFolderList,"正检");


                //背检
                fileNameRegex = new Regex(@"DataCellInfoGARRILIO5D_182_18BB_.*F[.]csv", RegexOptions.IgnoreCase);
                fileFolderList = new List<string>
                    {
                        Path.Combine(ZHENGBEIDeviceSetting.BeiFloderPath, $"{DateTime.Now:yyyyMMdd}", "8.5"),
                        Path.Combine(ZHENGBEIDeviceSetting.BeiFloderPath, tDay, "20.5")
                     };
                Analysis(fileNameRegex,fileFolderList,"背检");

                //等待下次读取
                Thread.Sleep(ZHENGBEIDeviceSetting.ScanRate* 1000);
            }
        }

        /// <summary>
        /// Each folder has its own try, so a missing or failing folder does not stop the others.
        /// </summary>
        private void Analysis(Regex searchPattern, List<string> LstFileFoder,string Type)
        {
            foreach (var fileFoder in LstFileFoder)
            {
                try
                {
                    if (!Directory.Exists(fileFoder))
                        continue;

                    // In each folder, only the two matching files with the earliest creation times
                    // are parsed per pass.
                    foreach (var csvFullName in Directory.GetFiles(fileFoder, @"*.csv")
                                                         .Where(o => searchPattern.IsMatch(o))
                                                         .OrderBy(u => File.GetCreationTime(u))
                                                         .Take(2)
                                                         .ToArray())
                    {
                        #region 解析及写值
                        var updateTime = DateTime.Now;

                        // A locked file throws to the outer catch, which logs the error and skips
                        // the rest of this folder for this pass.
                        if (csvFullName.IsFileLocked())
                            throw new Exception($"[{csvFullName}]正在被占用");

                        IoTags[Type + "_当前文件"].UpdateIoTagValue(csvFullName, 1, DateTime.Now);
                        IoTags[Type + "_Message"].UpdateIoTagValue("", 1, DateTime.Now);

                        try
                        {
                            //获取文件上一次行数及时间
                            var onePositionArray = FileParsePositionService.GetCursorRowOrDate(csvFullName);
                            // GetCursorRowOrDate returns "row,time". A file with no record yields
                            // ",", so the time falls back to the earliest possible date and the ID
                            // compare is against an empty string.
                            var onebeforeParseTime = String.IsNullOrEmpty(onePositionArray.Split(',')[1]) ? DateTime.MinValue : Convert.ToDateTime(onePositionArray.Split(',')[1]);

                            // Reads the whole file with the system default encoding. An empty file
                            // makes allRows[0] throw, and the inner catch logs it.
                            var allRows = File.ReadLines(csvFullName, Encoding.Default).ToList();
                            var Row0 = allRows[0];
                            if (Row0 == null)
                                throw new Exception($"[{csvFullName}]无法获取列信息");

                            //获得列名
                            var ColumnNames = Row0.Split(',');
                            //定位时间列ID列
                            int ColumnIndexID = Array.IndexOf(ColumnNames, "ID");
                            // IndexOf returns -1 for an absent header; indexing a row with -1
                            // throws and ends this file's parse.
                            int ColumnIndexTime = Array.IndexOf(ColumnNames, "时间");

                            var rowPushed = false;
                            for (int i = 1; i < allRows.Count; i++)
                            {
                                if (string.IsNullOrEmpty(allRows[i])) continue;//跳过空行

                                var rowValues = allRows[i].Split(',');
                                // Skips rows too short to hold both the ID cell and the time cell.
                                if (rowValues.Length <= Math.Max(ColumnIndexTime, ColumnIndexID)) continue;
                                if (rowValues[ColumnIndexTime] == null) continue;
                                if (rowValues[ColumnIndexID] == null) continue;
                                // Skips rows not later than the stored time, and the row whose ID
                                // equals the stored cursor. For example, with "37,<t>" stored, a
                                // row with a later time but ID 37 is still skipped.
                                if (Convert.ToDateTime(rowValues[ColumnIndexTime]) <= onebeforeParseTime) continue;
                                if (rowValues[ColumnIndexID] == onePositionArray.Split(',')[0]) continue;
                                rowPushed = true;

                                //更新对应标签
                                for (var j = 0; j < rowValues.Length; j++)
                                {
                                    var columnName = ColumnNames[j].Replace("|", "");
                                    IoTags[Type + "_" + columnName]?.UpdateIoTagValue(rowValues[j], 1, updateTime);
                                }
                            }

                            //更新上行
                            if (rowPushed && Convert.ToDateTime(IoTags[Type + "_时间"].Value) > onebeforeParseTime)
                            {
                                if (IoTags[Type + "_ID"].Value.ToString() != onePositionArray.Split(',')[0])
                                {
                                    FileParsePositionService.UpdateRow(new FileParsePosition()
                                    {
                                        ID = csvFullName,
                                        DeviceName = Name,
                                        CursorRow = Convert.ToInt32(IoTags[Type + "_ID"].Value),
                                        ParseTime = Convert.ToDateTime(IoTags[Type + "_时间"].Value)
                                    });
                                    // Save rewrites the whole position file after each update.
                                    FileParsePositionService.Save();
                                }
                            }
                            // Reached only when no exception occurred, so OK marks a parse that
                            // finished without error.
                            IoTags[Type + "_Message"].UpdateIoTagValue("OK", 1, DateTime.Now);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error($"【{Name},{Type}】【{csvFullName}】解析发生错误:{ex}");
                        }
                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error($"{Name}.{Type}检数据解析发生错误:{ex}");
                }
            }
        }

        public override void Stop()
        {
            // Stop does not wait for the worker, which can finish its current pass before it sees
            // the flag.
            base.Stop();
            this._isStop = true;
            // The loop (a background thread) ends after its current sleep; Thread.Abort is not
            // supported on .NET.
            Logger.Info("设备[" + Name + "][" + Description + "]停止");
        }
    }
}
