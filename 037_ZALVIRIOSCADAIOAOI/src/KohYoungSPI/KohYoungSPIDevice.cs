/*
 * Parses a CSV log held in LogBuffer into an AOIBoardData record and publishes it to the "生产过程数据"
 * tag. The second and third buffered lines give the board header (barcode and PCBResult). Lines
 * from the fifth onward give one row per pad. The board's PCBResult sets both its machine verdict
 * and its re-check verdict, and these decide which pads get a Reslut. LogProcessed publishes on
 * every call, even when fewer than four lines are buffered, and then always returns false.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.SMT;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.IOCore.Tools;
namespace ZALVIRIO.SCADA.IO.AOI.KohYoungSPI
{
    public class KohYoungSPIDevice : BaseAoiDevice
    {
        public override string ClassType
        {
            get
            {
                return typeof(KohYoungSPIDevice).FullName + "," + typeof(KohYoungSPIDevice).Assembly.ManifestModule.Name;
            }
            set
            {

            }
        }


        #region 日志处理

        private DateTime? ParseDateTime(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            DateTime result;
            // Accepts only "yyyy-MM-dd HH:mm:ss" under the current culture; anything else, or
            // empty text, gives null.
            if (DateTime.TryParseExact(str, "yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
                return result;
            return null;
        }

        /// <summary>
        /// Empty text gives null, exactly "NG" gives false, and any other text gives true.
        /// </summary>
        private bool? ParseResutl(string str)
        {
            if (string.IsNullOrEmpty(str))
                return null;
            else
                return str == "NG" ? false : true;
        }
        protected override bool LogProcessed(string fileName = null)
        {
            base.LogProcessed();
            var tag = base.Addresses.Values.Where(t => t.RegNo == "生产过程数据").FirstOrDefault();//读取配置项
            // DeviceId, Barcode and TimeStamp are filled only inside the branch below, so a short
            // buffer publishes a record without them.
            AOIBoardData boardData = new AOIBoardData();
            if (LogBuffer.Count >= 4)
            {
                // Only the second and third buffered lines go into the header table; the first
                // line is skipped.
                DataTable dt = CSVHelper.CsvStringToDataTable(LogBuffer.Skip(1).Take(2), 0, true);
                boardData.DeviceId = this.MesDeviceId;
                boardData.Barcode = (string)dt.Rows[0]["MasterBarcode"];
                boardData.TimeStamp = DateTime.Now;

                var result = (string)dt.Rows[0]["PCBResult"];
                boardData.ReviseResult = null;
                // Traced: "GOOD" gives TestResult true and ReviseResult null, "PASS" gives false
                // and true, and any other value gives false and false.
                boardData.TestResult = result == "GOOD";
                if (!boardData.TestResult)
                {
                    boardData.ReviseResult = result == "PASS";
                }
                // The pad table starts at the fifth buffered line.
                var datatable3 = CSVHelper.CsvStringToDataTable(LogBuffer.Skip(4), 0, true);

                foreach (DataRow row in datatable3.Rows)
                {
                    try
                    {
                        PartDetectionInfo data = new PartDetectionInfo
                        {

                            BothSideCode = ""
                        };
                        // .Value throws when the time does not parse; the catch below logs the
                        // error and drops this pad.
                        data.CreateDate = ParseDateTime((string)row["InspectionDateTime"]).Value;
                        data.Barcode = (string)row["Barcode"];
                        data.FaultCode = (string)row["PadDefectType"];
                        data.PartsName = (string)row["ComponentID"];
                        data.BoardIndex = (string)row["PanelNumber"];
                        data.TestResult = (string)row["PadResult"] == "GOOD";
                        data.ReviseResult = null;
                        data.RevisedFaultCode = null;
                        data.ReviseEndDate = null;

                        data.ImageUrl = "";

                        // On a board re-checked as PASS, a pad the machine did not pass as "GOOD"
                        // gets Reslut true only when its own PadResult is "PASS".
                        if (boardData.ReviseResult == true &&!data.TestResult)
                        {
                            data.Reslut = (string)row["PadResult"] == "PASS";
                        }
                        if (!boardData.TestResult)
                        {
                            if(boardData.ReviseResult == null && !data.TestResult)
                            {
                                data.Reslut = (string)row["PadResult"] == "PASS";
                            }
                          
                        }
                        // Pads the machine passed carry no fault code.
                        if(data.TestResult)
                        {
                            data.FaultCode = null;
                        }
                        boardData.PartDetectionInfos.Add(data);
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e.ToString());
                    }

                }
            }
            // Published whatever the board verdict is.
            base.UpdateIOTagValue(new IOTagValueInfo(tag.TagId, boardData));
            return false;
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
    }
}
