/*
 * Declares the string-valued data points of one device. Each Description value matches a key the
 * device uses to index IoTags: the current file path and status message, the per-feeder columns
 * read from .dat files, and the "XML"-prefixed values taken from leaf elements of equipment-status
 * XML files. All values stay raw text as read.
 */
using ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute;
using System.ComponentModel;

namespace ZALVIRIO.SCADA.IO.SYROTRO.Model
{
    [TagRegister("SYROTRO")]
    public class ColumnEntity
    {
        /// <summary>
        /// "当前文件" is the key under which FileHandlerTask stores the full path of the .dat file it
        /// is processing.
        /// </summary>
        [Description("当前文件")]
        public string CurFileFullName { get; set; }

        /// <summary>
        /// Cleared at the start of each .dat file, set to "OK" once it is read, or set to an error
        /// text on failure.
        /// </summary>
        [Description("Message")]
        public string Message { get; set; }

        /// <summary>
        /// Filled only when a .dat header line names this column. Header names that match no tag
        /// are skipped when the lookup yields null.
        /// </summary>
        [Description("MCNo")]
        public string MCNo { get; set; }

        [Description("Lane")]
        public string Lane { get; set; }

        [Description("FAdd")]
        public string FAdd { get; set; }

        [Description("FSAdd")]
        public string FSAdd { get; set; }

        [Description("PartsName")]
        public string PartsName { get; set; }

        [Description("FeederSerial")]
        public string FeederSerial { get; set; }

        [Description("Pickup")]
        public string Pickup { get; set; }

        [Description("PMiss")]
        public string PMiss { get; set; }

        [Description("RMiss")]
        public string RMiss { get; set; }

        [Description("DMiss")]
        public string DMiss { get; set; }

        [Description("MMiss")]
        public string MMiss { get; set; }

        [Description("HMiss")]
        public string HMiss { get; set; }

        [Description("TRSMiss")]
        public string TRSMiss { get; set; }

        [Description("ChangeCount")]
        public string ChangeCount { get; set; }

        /// <summary>
        /// Each "XML" property is filled by AnalysisXml from a leaf element whose name follows the
        /// prefix. For example, a leaf element named Date writes XMLDate. XMLMCNo is therefore
        /// separate from the .dat column MCNo.
        /// </summary>
        [Description("XMLDate")]
        public string XMLDate { get; set; }

        [Description("XMLMDLN")]
        public string XMLMDLN { get; set; }

        [Description("XMLEventSerial")]
        public string XMLEventSerial { get; set; }

        [Description("XMLEventCode")]
        public string XMLEventCode { get; set; }

        [Description("XMLEventDetailCode")]
        public string XMLEventDetailCode { get; set; }

        [Description("XMLStage")]
        public string XMLStage { get; set; }

        [Description("XMLLane")]
        public string XMLLane { get; set; }

        [Description("XMLRedLightStatus")]
        public string XMLRedLightStatus { get; set; }

        [Description("XMLYellowLightStatus")]
        public string XMLYellowLightStatus { get; set; }

        [Description("XMLGreenLightStatus")]
        public string XMLGreenLightStatus { get; set; }

        [Description("XMLReserveLightStatus")]
        public string XMLReserveLightStatus { get; set; }

        [Description("XMLBuzzerStatus")]
        public string XMLBuzzerStatus { get; set; }

        [Description("XMLMCNo")]
        public string XMLMCNo { get; set; }
    }
}
