/*
 * Defines the tags of an AOIV5000 device: each property's Description text is the tag key that
 * AOIV5000Device matches against CSV lines. A line such as "MainSN:ABC" sets the tag whose
 * Description equals the text before the first colon, so only these exact names receive key-value
 * lines.
 */
using ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute;
using System.ComponentModel;

namespace ZALVIRIO.SCADA.IO.AOIV5000.Model
{
    [TagRegister("AOIV5000")]
    public class ColumnEntity
    {
        /// <summary>
        /// Receives the full path of the file currently being read.
        /// </summary>
        [Description("当前文件")]
        public string CurFileFullName { get; set; }
        /// <summary>
        /// Blank while a file is parsed, "OK" after it succeeds, and the exception message when a
        /// pass fails.
        /// </summary>
        [Description("Message")]
        public string Message { get; set; }
        [Description("MainSN")]
        public string MainSN { get; set; }
        [Description("PanelSN")]
        public string PanelSN { get; set; }
        [Description("PanelID")]
        public string PanelID { get; set; }
        [Description("ModelName")]
        public string ModelName { get; set; }
        [Description("Side")]
        public string Side { get; set; }
        [Description("MachineName")]
        public string MachineName { get; set; }
        [Description("CustomerName")]
        public string CustomerName { get; set; }
        [Description("Operator")]
        public string Operator { get; set; }
        [Description("Programer")]
        public string Programer { get; set; }
        [Description("InspectionDate")]
        public string InspectionDate { get; set; }
        /// <summary>
        /// All text after the first colon is kept, so "BeginTime:10:30" stores "10:30".
        /// </summary>
        [Description("BeginTime")]
        public string BeginTime { get; set; }
        [Description("EndTime")]
        public string EndTime { get; set; }
        [Description("CycleTimeSec")]
        public string CycleTimeSec { get; set; }
        [Description("InspectionBatch")]
        public string InspectionBatch { get; set; }
        [Description("ReportResult")]
        public string ReportResult { get; set; }
        [Description("ConfirmedResult")]
        public string ConfirmedResult { get; set; }
        [Description("TotalComponent")]
        public string TotalComponent { get; set; }
        [Description("ReportFailComponent")]
        public string ReportFailComponent { get; set; }
        [Description("ConfirmedFailComponent")]
        public string ConfirmedFailComponent { get; set; }
        /// <summary>
        /// 行31 to 行35 take lines that have no colon at zero-based indexes 31 to 35, which are the
        /// 32nd to 36th lines of the file; colonless lines at other indexes match no tag defined
        /// here.
        /// </summary>
        [Description("行31")]
        public string 行31 { get; set; }
        [Description("行32")]
        public string 行32 { get; set; }
        [Description("行33")]
        public string 行33 { get; set; }
        [Description("行34")]
        public string 行34 { get; set; }
        [Description("行35")]
        public string 行35 { get; set; }
    }
}
