/*
 * Polls two folder trees on a background thread for front-film and back-film AOI CSV files and
 * pushes each new row into tags. Start creates a FileParsePositionService for this device and
 * launches FileHandler. Each pass scans today's 8.5 folder and the 20.5 folder of the current
 * shift date for each film type. Analysis reads every matching file from its saved row, writes
 * each cell to the tag named after its column, then saves the reached row. The loop ends when Stop
 * sets _isStop or when RunId no longer equals the value captured at Start, after the current scan
 * and sleep finish.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.CustomHelper.Extend;
using ZALVIRIO.SCADA.IO.ZHENGBEIMO.Service;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.GARRILIO.IO.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace ZALVIRIO.SCADA.IO.ZHENGBEIMO
{
    /// <summary>
    /// AOI 正背膜
    /// </summary>
    public class ZHENGBEIMODevice : VirtualDevice<ZHENGBEIMODevice>
    {
        /// <summary>
        /// 非法标识
        /// </summary>
        private bool isValid = true;
        /// <summary>
        /// 配置
        /// </summary>
        private ZHENGBEIMODeviceSetting ZHENGBEIDeviceSetting { get; set; }

        private Thread _thread;

       


        /// <summary>
        /// Set by Stop; FileHandler checks it only at the top of each pass.
        /// </summary>
        private bool _isStop;


        /// <summary>
        /// 文件读取位置操作
        /// </summary>
        public FileParsePositionService FileParsePositionService { get; set; }


        /// <summary>
        /// 创建默认tag
        /// </summary>
        public override void CreateDefaultAddresses()
        {
            // Init calls this only in Designer run mode; at other times the tags are expected to
            // exist already.
            IoTags.Add<FENDAREX_ZMAOI>();
            IoTags.Add<FENDAREX_BMAOI>();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            base.Init();
            if (Enable)
            {
                // Without a ZHENGBEIMODeviceSetting, isValid stays false and Start launches no
                // thread.
                ZHENGBEIDeviceSetting = this.ProtocolConfig as ZHENGBEIMODeviceSetting;
                if (ZHENGBEIDeviceSetting == null)
                {
                    isValid = false;
                    Logger.Error("未找到协议配置ZHENGBEIMODeviceSetting");
                    return;
                }
                if (ServerHostManager.GetServerHost().RunMode == RunMode.Designer)
                    this.CreateDefaultAddresses();
            }
        }
        /// <summary>
        /// 启动
        /// </summary>
        public override void Start()
        {
            try
            {
                base.Start();
                if (isValid)
                {
                    string dirPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    // The resume file lives in a FileParsePosition folder beside the assembly and
                    // is named after the device, so two devices with the same Name share one file.
                    FileParsePositionService = new FileParsePositionService(Path.Combine(dirPath, "FileParsePosition"), Name + ".json");

                    this._isStop = false;
                    // The captured RunId lets an old loop end once the device's RunId moves on,
                    // even while _isStop is still false.
                    var runId = RunId;
                    this._thread = new Thread(() => FileHandler(runId)) { IsBackground = true };
                    this._thread.Start();

                    Logger.Info("[" + this.Name + "][" + this.Description + "]启动成功");
                }
            }
            catch (Exception ex)
            {

                Logger.Error($"{this.Name},{ex}");
            }

        }

        private void FileHandler(int runId)
        {

            while (!_isStop && runId == RunId)
            {


                var date = DateTime.Now.ToString("yyyyMMdd");
                // Before 08:30 the shift date is yesterday: at 07:00 on the 15th the scanned
                // folders are 15th\8.5 and 14th\20.5, and at 09:00 they are 15th\8.5 and
                // 15th\20.5. Because the test uses "<=", exactly 08:30 still counts as the
                // previous day.
                if (DateTime.Now <= DateTime.Now.Date.AddHours(8.5))
                    date = DateTime.Now.AddDays(-1).ToString("yyyyMMdd");


                #region 正膜
                // Matched as a regex against the whole path with no anchors, and each "." matches
                // any character, so any CSV path containing this name in any case is picked up.
                Regex searchPattern = new Regex("DataCellInfoGARRILIO_0D_ZP_182.csv", RegexOptions.IgnoreCase);
                List<string> LstFileFoder = new List<string>();
                LstFileFoder.Add(Path.Combine(ZHENGBEIDeviceSetting.ZhengFloderPath, $"{DateTime.Now:yyyyMMdd}", "8.5"));
                LstFileFoder.Add(Path.Combine(ZHENGBEIDeviceSetting.ZhengFloderPath, date, "20.5"));
                Analysis(searchPattern, LstFileFoder, "正膜");

                #endregion


                #region 背膜
                searchPattern = new Regex("DataCellInfoGARRILIO_0D_BP_182.csv", RegexOptions.IgnoreCase);
                LstFileFoder = new List<string>();
                LstFileFoder.Add(Path.Combine(ZHENGBEIDeviceSetting.BeiFloderPath, $"{DateTime.Now:yyyyMMdd}", "8.5"));
                LstFileFoder.Add(Path.Combine(ZHENGBEIDeviceSetting.BeiFloderPath, date, "20.5"));
                Analysis(searchPattern, LstFileFoder, "背膜");
                #endregion

                // ScanRate is in seconds (default 5), and the wait starts only after both scans
                // finish.
                Thread.Sleep(ZHENGBEIDeviceSetting.ScanRate * 1000);

            }
        }


        private void Analysis(Regex searchPattern, List<string> LstFileFoder, string Type)
        {
            try
            {
                #region 解析数据文件
                foreach (var infoPath in LstFileFoder)
                {
                    if (Directory.Exists(infoPath))
                    {
                        // Files are taken oldest first by creation time, so earlier files are
                        // processed before newer ones.
                        foreach (var fileName in Directory.GetFiles(infoPath, "*.csv").Where(o => searchPattern.IsMatch(o)).OrderBy(u => File.GetCreationTime(u)).ToArray())//文件搜索
                        {
                            if (ZALVIRIO.SCADA.IO.CustomHelper.Service.Helper.IsFileLocked(fileName))
                            {
                                // The throw ends the whole Analysis call, so the remaining files
                                // and folders of this film type wait for the next pass.
                                throw new Exception($"[{fileName}]正在被占用");
                            }

                            DateTime updateTime = DateTime.Now;
                            IoTags[Type + "_当前文件"].UpdateIoTagValue(fileName, 1, DateTime.Now);

                            IoTags[Type + "_Message"].UpdateIoTagValue("", 1, DateTime.Now);

                            //从上次停止的位置读取数据->
                            var startRowOrDate = FileParsePositionService.GetCursorRowOrDate(fileName);
                            // The row part is empty when no record exists, which gives 1 and skips
                            // the header at index 0.
                            var startRow = Convert.ToInt32(string.IsNullOrEmpty(startRowOrDate.Split(',')[0]) ? "1" : startRowOrDate.Split(',')[0]);

                            // The whole file is read on each pass, even when only new rows are
                            // handled.
                            var fileInfo = File.ReadLines(fileName, Encoding.Default).ToList();

                            var columnString = fileInfo.FirstOrDefault();
                            if (columnString == null)
                                throw new Exception($"[{fileName}]无法获取列信息");

                            var columns = columnString.Split(',');
                            // Blank lines write no cells but still advance 当前行, so the resume row
                            // moves past them.
                            for (int i = startRow; i < fileInfo.Count; i++)
                            {

                                #region  解析行数据
                                if (!string.IsNullOrEmpty(fileInfo[i]))
                                {
                                    var lineData = fileInfo[i].Split(',');
                                    for (int j = 0; j < lineData.Count(); j++)
                                    {
                                        // Cells are paired with headers by index, so a row with
                                        // more fields than the header throws and ends this pass; a
                                        // column with no matching tag is skipped through the
                                        // null-conditional call.
                                        IoTags[Type + "_" + columns[j]]?.UpdateIoTagValue(lineData[j], 1, updateTime);
                                    }
                                }

                                // i + 1 is the next row to read; after the last row it equals
                                // fileInfo.Count.
                                IoTags[Type + "_当前行"]?.UpdateIoTagValue(i + 1, 1, updateTime);
                                #endregion
                            }

                            #region  更新文件解析数据
                            // Saved only when new rows were read; ParseTime comes from the 时间 tag
                            // as last written, which a trailing blank line leaves at the previous
                            // row's value.
                            if (fileInfo.Count > startRow)
                            {
                                FileParsePositionService.UpdateRow(new Model.FileParsePosition()
                                {
                                    ID = fileName,
                                    DeviceName = Name,
                                    CursorRow = Convert.ToInt32(IoTags[Type + "_当前行"].Value),
                                    ParseTime = Convert.ToDateTime(IoTags[Type + "_时间"].Value)
                                });
                                FileParsePositionService.Save();
                            }
                            #endregion

                            IoTags[Type + "_Message"].UpdateIoTagValue("OK", 1, DateTime.Now);
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the Message tag stays empty for the file that
                // failed.
                Logger.Error($"{Name}.{Type}检数据解析发生错误:{ex}");
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            // Setting the flag after base.Stop lets the thread finish its current scan and sleep
            // before exiting.
            this._isStop = true;
            // The loop (a background thread) ends after its current sleep; Thread.Abort is not
            // supported on .NET.
            Logger.Info("设备[" + this.Name + "][" + this.Description + "]停止");
        }


    }
}
