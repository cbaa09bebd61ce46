using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.SMT;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.IO.TRISPI
{
    public class TRISPIDevice : SMTDevice
    {
        private const string RegNo = "生产过程数据";

        #region 属性

        public override string ClassType
        {
            get
            {
                return typeof(TRISPIDevice).FullName + ',' + typeof(TRISPIDevice).Assembly.ManifestModule.Name;
            }
            set { }
        }

        [JsonIgnore]
        internal TRISPIConfig OmronAOIFileAnnlysisConfig { get; private set; }

        public override ProtocolConfig ProtocolConfig
        {
            get { return OmronAOIFileAnnlysisConfig; }
            // Because of the "as" cast, a config of any other type leaves this property null.
            set { OmronAOIFileAnnlysisConfig = value as TRISPIConfig; }
        }
        #endregion

        private DateTime? ParseDateTime(string str)
        {
            if (string.IsNullOrEmpty(str))
            { return null; }
            DateTime result;
            // The value must be exactly fourteen digits in yyyyMMddHHmmss order; anything else
            // yields null.
            if (DateTime.TryParseExact(str, @"yyyyMMddHHmmss", CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
            { return result; }

            return null;
        }

        private bool? ParseResutl(string str)
        {
            if (string.IsNullOrEmpty(str))
            { return null; }
            // Any non-empty value other than "NG" counts as a pass.
            return str == "NG" ? false : true;
        }

        protected override bool LogProcessed(string fileName = null)
        {
            base.LogProcessed();
            var tag = Addresses.Values.Where(t => { return t.RegNo == RegNo; }).FirstOrDefault();
            var aoiReport = new AOIBoardData();

            // A file name ending in "r" or "R" marks the revised, second-round log.
            var isSecondRound = fileName.Substring(fileName.Length - 1).ToUpper() == "R";

            // The date field and the time field are concatenated before parsing, so together they
            // must form the fourteen-digit stamp.
            DateTime? testTime = ParseDateTime(LogBuffer[6] + LogBuffer[7]);

            // "T" means the top side; any other value is treated as the bottom side.
            string bothSideCode = LogBuffer[9] == "T" ? "Top" : "Bot";

            // Header fields are filled only when the buffer reaches the first detail line at index
            // 12.
            if (LogBuffer.Count >= 12)
            {
                aoiReport.DeviceId = MesDeviceId;
                aoiReport.Barcode = LogBuffer[1];
                aoiReport.TimeStamp = DateTime.Now;
            }

            for (int i = 12; i < LogBuffer.Count; i++)
            {
                // Detail lines are semicolon-separated, and lines with fewer than seven fields are
                // skipped; the first field splits on '_', so "R12_ABC" gives part "R12" and
                // barcode "ABC".
                string[] arrLine = Regex.Split(LogBuffer[i], ";");
                if (arrLine.Length >= 7)
                {
                    try
                    {
                        PartDetectionInfo o = new PartDetectionInfo()
                        {
                            BothSideCode = bothSideCode,
                            CreateDate = testTime.Value,
                            Barcode = arrLine[0].Split('_')[1],
                            FaultCode = arrLine[3],
                            PartsName = arrLine[0].Split('_')[0],
                            ReviseEndDate = null,
                            ImageUrl = "",
                            RevisedFaultCode = null,
                            ReviseResult = null
                        };
                        aoiReport.PartDetectionInfos.Add(o);
                    }
                    catch (Exception ex)
                    {
                        // A failure while building a part, such as a first field with no '_' or a
                        // missing test time, is logged and only that line is dropped.
                        ZALVIRIO.SCADA.Common.Log.Logger.Error(ex.ToString());
                    }
                }
            }
            // The board passes when no part has a false result, so an empty part list also passes.
            aoiReport.TestResult = !aoiReport.PartDetectionInfos.Exists(t => { return !t.TestResult; });
            aoiReport.ReviseResult = null;
            // Otherwise a failed first-round board is held back and false is returned, leaving the
            // revised file to publish it.
            if (isSecondRound || aoiReport.TestResult || !OmronAOIFileAnnlysisConfig.IsEnableRevise)
            {
                UpdateIOTagValue(new IOTagValueInfo(tag.TagId, aoiReport));
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Empty override: nothing in the buffer is cleared here.
        /// </summary>
        protected override void ClearLog()
        {
        }
        public override void Start()
        {
            base.Start();
            // Set after base.Start so this device always runs in analysis mode.
            FileAnalysisConfig.WorkModel = IOCore.Device.WorkModel.ANALYSIS_MODEL;
        }
    }
}
