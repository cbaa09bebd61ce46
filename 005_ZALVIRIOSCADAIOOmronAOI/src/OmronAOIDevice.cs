/*
 * Parses an Omron AOI CSV log into one AOIBoardData record and writes it to the tag whose RegNo is
 * "生产过程数据". The barcode comes from the file name, and a name ending in R marks a revise file. Each
 * data row with at least 60 fields becomes a PartDetectionInfo, and the part results are rolled up
 * into board results. The config's IsEnableRevise flag decides whether a first-pass file with
 * failures is uploaded. Start switches file handling to read-once analysis.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.SMT;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.IO.OmronAOI
{
    public class OmronAOIDevice : SMTDevice
    {
        public override string ClassType
        {
            get
            {
                return typeof(OmronAOIDevice).FullName + "," + typeof(OmronAOIDevice).Assembly.ManifestModule.Name;
            }
            set
            { }
        }
        [JsonIgnore]
        internal OmronAOIConfig OmronAOIFileAnnlysisConfig
        {
            get;
            private set;
        }

        public override ProtocolConfig ProtocolConfig
        {
            get
            {
                return OmronAOIFileAnnlysisConfig;
            }
            set
            {
                // Assigning a config of any other type stores null.
                OmronAOIFileAnnlysisConfig = value as OmronAOIConfig;
            }
        }

        private DateTime? ParseDateTime(string str)
        {
            if (string.IsNullOrEmpty(str))
            { return null; }
            // Month and day may lack leading zeros. A value that fails to parse gives null instead
            // of throwing.
            if (DateTime.TryParseExact(str, "yyyy-M-d HH:mm", CultureInfo.CurrentCulture, DateTimeStyles.None, out var value))
            {
                return value;
            }
            return null;
        }

        private bool? ParseResutl(string str)
        {
            if (string.IsNullOrEmpty(str))
            { return null; }
            // Any non-empty text other than "NG" counts as a pass, including unexpected values.
            return str == "NG" ? false : true;
        }


        protected override bool LogProcessed(string fileName = null)
        {
            base.LogProcessed();
            // Takes the first address whose RegNo matches. Its TagId receives the board data.
            var x = Addresses.Values.Where(t => t.RegNo == "生产过程数据").FirstOrDefault();
            AOIBoardData data = new AOIBoardData();
            // For example, "L1_T_SN123_R" splits into four parts with barcode "SN123", and its
            // upper-cased name ends with R, so it is treated as a revise file.
            var name = Path.GetFileNameWithoutExtension(fileName).Split('_');
            bool isR = Path.GetFileNameWithoutExtension(fileName).ToUpper().EndsWith("R");
            // With fewer than three parts, DeviceId, Barcode and TimeStamp keep their defaults.
            if (name.Length >= 3)
            {
                data.DeviceId = MesDeviceId;//产线AOI设备Id
                data.Barcode = name[2];
                data.TimeStamp = DateTime.Now;
            }
            // Starts at 1 so the first buffered line, the header, is skipped.
            for (int i = 1; i < LogBuffer.Count; i++)
            {
                var strs = Regex.Split(LogBuffer[i], ",");
                if (strs.Length >= 60)
                {
                    try
                    {
                        // ParseExact on CreateDate and .Value on an empty result throw. The catch
                        // logs the error and drops only that row.
                        PartDetectionInfo detectionInfo = new PartDetectionInfo()
                        {
                            BothSideCode = strs[8] == "1" ? "Top" : "Bot",//0：Bot，1：Top
                            CreateDate = DateTime.ParseExact(strs[18], "yyyy-M-d HH:mm", CultureInfo.CurrentCulture),
                            ReviseEndDate = ParseDateTime(strs[21]),//修正检查
                            TestResult = ParseResutl(strs[23]).Value,//检查结果=》NG=false,OK=true
                            ReviseResult = ParseResutl(strs[24]),//修正结果=》NG=false,OK=true,中途=》null
                            Barcode = strs[27],//产品序列号
                            FaultCode = strs[49],//缺陷名称(编码)
                            PartsName = strs[42],//元件名称
                            RevisedFaultCode = strs[50],//修正时 设置的缺陷名称(编码)
                            ImageUrl = "",
                        };
                        data.PartDetectionInfos.Add(detectionInfo);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex.ToString());
                    }
                }
            }
            // True only if no part failed, so a log with no parsed rows counts as OK.
            data.TestResult = !data.PartDetectionInfos.Exists(t => !t.TestResult);
            if (isR)
            {
                // Only an explicit NG fails the revise result. Parts still under revision (null)
                // do not.
                data.ReviseResult = !data.PartDetectionInfos.Exists(t => t.ReviseResult == false);
            }
            else
            {
                data.ReviseResult = null;
            }
            // A failing first-pass file is held back when revise is enabled, so the revise file
            // supplies the final upload.
            if (isR || !OmronAOIFileAnnlysisConfig.IsEnableRevise || data.TestResult)//从r文件读取的数据上传，或者从f文件读取但没有开启重检功能，则第一次写值
                this.UpdateIOTagValue(new IOTagValueInfo(x.TagId, data));
            return true;
        }

        protected override void ClearLog()
        {
        }


        public override void Start()
        {
            base.Start();
            // Runs after base startup, forcing read-once file analysis for this device.
            FileAnalysisConfig.WorkModel = WorkModel.FileAnalysisByReadOnce;
        }
    }
}
