/*
 * Reads a CSV log of component rows into an AOIBoardData record and publishes it to the "生产过程数据"
 * tag. The log may use either of two timestamp layouts. ParseDateTime records which layout it
 * found in the isNewDevice field, and the same row reads that field a few lines later to choose
 * how to build its image path. A part's result comes from its re-check status when one is present.
 * The board passes only if no part fails. LogProcessed returns false without publishing when the
 * board fails, no part was re-checked and re-check is enabled.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.SMT;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.IOCore.Tools;
namespace ZALVIRIO.SCADA.IO.AOI.TRI5DX
{
    public class TRI5DXDevice : BaseAoiDevice
    {
        public override string ClassType
        {
            get
            {
                return typeof(TRI5DXDevice).FullName + "," + typeof(TRI5DXDevice).Assembly.ManifestModule.Name;
            }
            set
            {

            }
        }
        /// <summary>
        /// Set by ParseDateTime from the last timestamp it parsed successfully, and also set to
        /// true by ParseResutl on empty text.
        /// </summary>
        bool isNewDevice = false;

        #region 日志处理

        private DateTime? ParseDateTime(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            DateTime result;
            var format = "yyyy/MM/dd HH:mm:ss";
            // The slash layout is tried first; the regex checks the digit pattern at the start
            // before the exact parse, and a match marks the row as the old layout.
            if (Regex.IsMatch(str, @"^\d{4}/\d{2}/\d{2} \d{2}:\d{2}:\d{2}") && DateTime.TryParseExact(str, format, CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
            {
                this.isNewDevice = false;
                return result;
            }
            // The second layout puts hyphens between all six fields and marks the row as the new
            // layout.
            format = "yyyy-MM-dd-HH-mm-ss";
            if (Regex.IsMatch(str, @"^\d{4}-\d{2}-\d{2}-\d{2}-\d{2}-\d{2}") && DateTime.TryParseExact(str, format, CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
            {
                this.isNewDevice = true;
                return result;
            }
            // Neither layout matched: isNewDevice keeps its previous value.
            return null;
        }

        /// <summary>
        /// Empty text gives null and also sets isNewDevice to true; otherwise only exactly "OK"
        /// gives true.
        /// </summary>
        private bool? ParseResutl(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                this.isNewDevice = true;
                return null;
            }
            else
            {
                return str == "OK";
            }
        }

        protected override bool LogProcessed(string fileName = null)
        {
            base.LogProcessed();
            var tag = base.Addresses.Values.Where(t => t.RegNo == "生产过程数据").FirstOrDefault();//读取配置项
            AOIBoardData boardData = new AOIBoardData { DeviceId = this.MesDeviceId };
            // At least two buffered lines are needed; with fewer there are no parts, so the board
            // passes and is published.
            if (LogBuffer.Count >= 2)
            {
                // The whole buffer is parsed into one table of component rows.
                DataTable dt = CSVHelper.CsvStringToDataTable(LogBuffer, 0, true);

                // Takes the text before the first '_', e.g. "B01_top.csv" gives "B01", but the
                // barcode is replaced two lines later by the first row's "Barcode number".
                boardData.Barcode = Path.GetFileNameWithoutExtension(fileName).Split('_')[0];
                boardData.TimeStamp = DateTime.Now;
                boardData.ReviseResult = null;
                // Model name and barcode come from the first row only.
                boardData.ProgramName = Convert.ToString(dt.Rows[0]["Model name"]);
                boardData.Barcode = Convert.ToString(dt.Rows[0]["Barcode number"]);
                foreach (DataRow row in dt.Rows)
                {
                    try
                    {
                        // An unparseable "Test time" makes .Value throw, and a non-string "Board
                        // ID" makes its cast throw; the outer catch logs the error and drops the
                        // row. "fail" in any case counts as a machine failure, while an empty
                        // value counts as a pass.
                        var partData = new PartDetectionInfo
                        {

                            BothSideCode = "",
                            CreateDate = ParseDateTime(Convert.ToString(row["Test time"])).Value,
                            PartsName = Convert.ToString(row["Comp Name"]),
                            BoardIndex = Convert.ToString((string)row["Board ID"]),
                            TestResult = Convert.ToString(row["MachineDefectErr"]).ToUpper() != "FAIL",
                            Barcode = Convert.ToString(row["Barcode number"]),
                            RevisedFaultCode = Convert.ToString(row["ConfirmErr Name"]),
                        };
                        // Errors in the re-check and image steps are swallowed, so the part is
                        // kept with whatever was already set.
                        try
                        {
                            // A re-check verdict is recorded only when both the defect and the
                            // Status are non-empty; Status "pass" in any case gives true, and any
                            // other value gives false.
                            if (!string.IsNullOrEmpty((string)row["MachineDefectErr"]) && !string.IsNullOrEmpty(Convert.ToString(row["Status"])))
                            {
                                partData.ReviseResult = Convert.ToString(row["Status"]).ToUpper() == "PASS";
                            }
                            if (!string.IsNullOrEmpty((string)row["ImagePath"]))
                            {
                                if (this.isNewDevice)
                                {
                                    var str = (string)row["ImagePath"];
                                    // New layout: the path root is replaced with the NG location,
                                    // e.g. "D:\img\a.jpg" with location "E:\NG\" becomes
                                    // "E:\NG\img\a.jpg".
                                    partData.ImageFileName = str.Replace(Path.GetPathRoot(str), AoiConfig.NGImagePath.LogLocation);
                                }
                                else
                                {
                                    // Old layout: takes the file name of the first ';'-separated
                                    // entry, e.g. "C:\x\a.jpg;C:\x\b.jpg" gives NG
                                    // location\yyyyMMdd\a.jpg using the part's test date.
                                    partData.ImageFileName = $@"{AoiConfig.NGImagePath.LogLocation}\{partData.CreateDate:yyyyMMdd}\" + Path.GetFileName(((string)row["ImagePath"])?.Split(';')[0]);
                                }

                            }
                        }
                        catch (Exception)
                        {
                        }
                        // The part result prefers the re-check verdict; a part with no verdict
                        // keeps the machine result and stays waiting for its re-check.
                        if (partData.ReviseResult != null)
                        {
                            partData.Reslut = (bool)partData.ReviseResult;
                        }
                        else
                        {
                            partData.Reslut = partData.TestResult;
                        }
                        boardData.PartDetectionInfos.Add(partData);
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e.ToString());
                    }
                }
            }
            // The board passes only if no part has Reslut false; zero parts counts as a pass.
            boardData.TestResult = !boardData.PartDetectionInfos.Exists(t => !t.Reslut);

            // If no part was re-checked, ReviseResult keeps its earlier value; otherwise it is
            // false if any re-check is false, and true if none is.
            if (boardData.PartDetectionInfos.Count(t => t.ReviseResult != null) > 0)
            {
                boardData.ReviseResult = !boardData.PartDetectionInfos.Exists(t => t.ReviseResult == false);
            }

            //板子测试NG且尚未复判时，等待复判
            if (!boardData.TestResult && boardData.ReviseResult == null && AoiConfig.IsEnableRevise)
            {
                return false;
            }
            else
            {
                // Publishes and returns true.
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
