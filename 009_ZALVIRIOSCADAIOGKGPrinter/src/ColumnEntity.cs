using ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute;
using System.ComponentModel;

namespace ZALVIRIO.SCADA.IO.GKGPrinter
{
    /// <summary>
    /// Each Description is the tag name; apart from 当前文件 and Message, they must match the CSV
    /// header text exactly, and values are stored as strings.
    /// </summary>
    [TagRegister("GKGPrinter")]
    public class ColumnEntity
    {
        /// <summary>
        /// 当前文件
        /// </summary>
        [Description("当前文件")]
        public string CurFileFullName { get; set; }
        /// <summary>
        /// Message
        /// </summary>
        [Description("Message")]
        public string Message { get; set; }
        /// <summary>
        /// TimeStamp
        /// </summary>
        [Description("TimeStamp")]
        public string TimeStamp { get; set; }
        /// <summary>
        /// MachineName
        /// </summary>
        [Description("MachineName")]
        public string MachineName { get; set; }
        /// <summary>
        /// BarCode
        /// </summary>
        [Description("BarCode")]
        public string BarCode { get; set; }
        /// <summary>
        /// FileName
        /// </summary>
        [Description("FileName")]
        public string FileName { get; set; }
        /// <summary>
        /// ProgramRunning
        /// </summary>
        [Description("ProgramRunning")]
        public string ProgramRunning { get; set; }
        /// <summary>
        /// PCBNumber
        /// </summary>
        [Description("PCBNumber")]
        public string PCBNumber { get; set; }
        /// <summary>
        /// ProdName
        /// </summary>
        [Description("ProdName")]
        public string ProdName { get; set; }
        /// <summary>
        /// ProdType
        /// </summary>
        [Description("ProdType")]
        public string ProdType { get; set; }
        /// <summary>
        /// CycleTime
        /// </summary>
        [Description("CycleTime")]
        public string CycleTime { get; set; }
        /// <summary>
        /// PrintSpeed
        /// </summary>
        [Description("PrintSpeed")]
        public string PrintSpeed { get; set; }
        /// <summary>
        /// FrontSQGPress
        /// </summary>
        [Description("FrontSQGPress")]
        public string FrontSQGPress { get; set; }
        /// <summary>
        /// RearSQGPress
        /// </summary>
        [Description("RearSQGPress")]
        public string RearSQGPress { get; set; }
        /// <summary>
        /// PrintMode
        /// </summary>
        [Description("PrintMode")]
        public string PrintMode { get; set; }
        /// <summary>
        /// PrintGap
        /// </summary>
        [Description("PrintGap")]
        public string PrintGap { get; set; }
        /// <summary>
        /// SnapOffDistance
        /// </summary>
        [Description("SnapOffDistance")]
        public string SnapOffDistance { get; set; }
        /// <summary>
        /// SnapOffSpeed
        /// </summary>
        [Description("SnapOffSpeed")]
        public string SnapOffSpeed { get; set; }
        /// <summary>
        /// SnapOffDelay
        /// </summary>
        [Description("SnapOffDelay")]
        public string SnapOffDelay { get; set; }
        /// <summary>
        /// SQGUpSpeed
        /// </summary>
        [Description("SQGUpSpeed")]
        public string SQGUpSpeed { get; set; }
        /// <summary>
        /// SQGDownSpeed
        /// </summary>
        [Description("SQGDownSpeed")]
        public string SQGDownSpeed { get; set; }
        /// <summary>
        /// SQGUpFirst
        /// </summary>
        [Description("SQGUpFirst")]
        public string SQGUpFirst { get; set; }
    }
}
