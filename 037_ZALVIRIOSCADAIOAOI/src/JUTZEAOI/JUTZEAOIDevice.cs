/*
 * Reads one spreadsheet log per board into an AOIBoardData record that holds one PartDetectionInfo
 * per row, then publishes it to the tag whose RegNo is "生产过程数据". Each part's result is the
 * operator's re-check verdict if there is one, otherwise the machine's verdict. The board's
 * results are then worked out from all of its parts. LogProcessed returns false without publishing
 * while re-check is enabled and the board failed with no re-check recorded. Start switches file
 * analysis to compression mode.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.SMT;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.IOCore.Tools;
using ZALVIRIO.SCADA.Helper.ExcellHelper;
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ZALVIRIO.SCADA.IO.AOI.JUTZEAOI
{
    public class JUTZEAOIDevice : BaseAoiDevice
    {
        public override string ClassType
        {
            get
            {
                return typeof(JUTZEAOIDevice).FullName + "," + typeof(JUTZEAOIDevice).Assembly.ManifestModule.Name;
            }
            set
            {

            }
        }

        #region 日志处理

        /// <summary>
        /// Returns null for empty text or for any text that does not exactly match "yyyy/MM/dd
        /// HH:mm:ss" under the current culture.
        /// </summary>
        private DateTime? ParseDateTime(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            DateTime result;
            if (DateTime.TryParseExact(str, "yyyy/MM/dd HH:mm:ss", CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Empty text means no re-check (null); exactly "OK" gives true, and any other text,
        /// including "ok", gives false.
        /// </summary>
        private bool? ParseResutl(string str)
        {
            if (string.IsNullOrEmpty(str))
                return null;
            else
                return str == "OK";
        }
        protected override bool LogProcessed(string fileName = null)
        {
            base.LogProcessed();
            // Yields null when no tag has this RegNo; tag is only used when publishing.
            var tag = base.Addresses.Values.Where(t => t.RegNo == "生产过程数据").FirstOrDefault();//读取配置项
             AOIBoardData boardData = new AOIBoardData { DeviceId = this.MesDeviceId };
            // The rows come from the file named by fileName, but they are read only when LogBuffer
            // holds at least four lines; with fewer, the board has no parts, so it passes with
            // ReviseResult null and is published.
            if (LogBuffer.Count >= 4)
            {
               ExcelHelper excelHelper= new ExcelHelper(fileName);
                string errStr;
               DataTable dt= excelHelper.ExcelToDataTable("",false,out errStr);
                // The board barcode is the file name without its extension, e.g. "A123.xlsx" gives
                // "A123".
                boardData.Barcode = Path.GetFileNameWithoutExtension(fileName);
                boardData.TimeStamp = DateTime.Now;
                boardData.ReviseResult = null;
                foreach (DataRow row in dt.Rows)
                {
                    try
                    {
                        // A non-string cell makes a cast throw, and an unparseable end time makes
                        // .Value throw; either way the catch below logs the error and drops only
                        // this row.
                        PartDetectionInfo data = new PartDetectionInfo
                        {
                            BothSideCode = "",
                            CreateDate = ParseDateTime((string)row["检测结束时间"]).Value,
                            Barcode = (string)row["PCB SN"],
                            FaultCode = (string)row["设备判定不良代码"],
                            PartsName = (string)row["元件点位"],
                            BoardIndex = (string)row["板号"],
                            TestResult = (string)row["设备判定结果"] == "OK",
                            ReviseResult = ParseResutl((string)row["人员复判结果"]),
                            RevisedFaultCode = (string)row["人员复判不良代码"],
                            ReviseEndDate = ParseDateTime((string)row["人员复判时间"])
                        };
                        if (((string)row["不良点位图片文件名"]).Length > 0)
                        {
                            // Builds NG LogLocation\yyyy\MM\yyyyMMdd\file from the part's end
                            // time, so a part ending in March is filed under a "03" folder inside
                            // its year folder.
                            data.ImageFileName = AoiConfig.NGImagePath.LogLocation + "\\" + $"{data.CreateDate:yyyy}\\{data.CreateDate:MM}\\{data.CreateDate:yyyyMMdd}\\" + (string)row["不良点位图片文件名"];
                        }
                        if (data.ReviseResult != null)
                        {
                            data.Reslut = (bool)data.ReviseResult;
                        }
                        else
                        {
                            data.Reslut = data.TestResult;
                        }
                        boardData.PartDetectionInfos.Add(data);
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e.ToString());
                    }

                }
            }
            // The board passes only if no part has Reslut false; zero parts counts as a pass.
            boardData.TestResult = !boardData.PartDetectionInfos.Exists(t =>!t.Reslut);

            // ReviseResult is null when no part was re-checked, false if any re-check said not OK,
            // and true otherwise; e.g. re-checks true, null, true give true.
            if (boardData.PartDetectionInfos.Exists(t =>t.ReviseResult!=null))
            {
                if (boardData.PartDetectionInfos.Exists(t => t.ReviseResult == false))
                {
                    boardData.ReviseResult = false;
                }
                else
                {
                    boardData.ReviseResult = true;
                }
            }
            else
            {
                boardData.ReviseResult = null;
            }
            //板子测试NG且尚未复判时，等待复判
            if (!boardData.TestResult && boardData.ReviseResult == null && AoiConfig.IsEnableRevise)
                return false;
            else
            {
                base.UpdateIOTagValue(new IOTagValueInfo(tag.TagId, boardData));
                return true;
            }
        }

        /// <summary>
        /// Overrides the base method with an empty body.
        /// </summary>
        protected override void ClearLog()
        {
        }

        #endregion 日志处理

        public override void Start()
        {
            base.Start();
            // Applied after base.Start returns.
            base.FileAnalysisConfig.WorkModel = WorkModel.Compression;
        }

        public override Stream GetTemplate()
        {
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();
            // Looks up the embedded resource by assembly name plus ".JUTZEAOI.Doc.JUZTE AOI.zip";
            // GetManifestResourceStream returns null if no resource has that name.
            return assembly.GetManifestResourceStream(assembly.GetName().Name + ".JUTZEAOI.Doc.JUZTE AOI.zip");
        }
    }
}
