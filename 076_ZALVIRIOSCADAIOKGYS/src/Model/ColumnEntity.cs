/*
 * Declares the tag set for this device, one string property per tag, each with a Description text.
 * The device writes its status to tags named "当前文件" and "Message", which match the first two
 * Description texts. For all other values it looks up tags by the CSV header cell text.
 */
using ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute;
using System.ComponentModel;

namespace ZALVIRIO.SCADA.IO.KGYS.Model
{
    [TagRegister("KGYS")]
    public class ColumnEntity
    {
        /// <summary>
        /// The device writes the full path of the file it is handling under this name.
        /// </summary>
        [Description("当前文件")]
        public string CurFileFullName { get; set; }
        /// <summary>
        /// Set to an empty string when a file starts, to "OK" after it is handled, and to the error
        /// text when a pass fails.
        /// </summary>
        [Description("Message")]
        public string Message { get; set; }
        /// <summary>
        /// From here on, each Description is the name that a CSV header cell, taken as written,
        /// must give for its column values to update a tag.
        /// </summary>
        [Description("BarCode")]
        public string BarCode { get; set; }
        [Description("TimeStamp")]
        public string TimeStamp { get; set; }
        [Description("FileName")]
        public string FileName { get; set; }
        [Description("ProgramRunning")]
        public string ProgramRunning { get; set; }
        [Description("PCBNumber")]
        public string PCBNumber { get; set; }
        [Description("ProdName")]
        public string ProdName { get; set; }
        [Description("ProdType")]
        public string ProdType { get; set; }
        [Description("CycleTime")]
        public string CycleTime { get; set; }
        [Description("PrintSpeed")]
        public string PrintSpeed { get; set; }
        [Description("FrontSQGPress")]
        public string FrontSQGPress { get; set; }
        [Description("RearSQGPress")]
        public string RearSQGPress { get; set; }
        [Description("PrintMode")]
        public string PrintMode { get; set; }
        [Description("SnapOffDistance")]
        public string SnapOffDistance { get; set; }
        [Description("SnapOffSpeed")]
        public string SnapOffSpeed { get; set; }
        [Description("SnapOffDelay")]
        public string SnapOffDelay { get; set; }
        [Description("SQGUpSpeed")]
        public string SQGUpSpeed { get; set; }
        [Description("SQGDownSpeed")]
        public string SQGDownSpeed { get; set; }
        [Description("SQGUpFirst")]
        public string SQGUpFirst { get; set; }
        [Description("SQGHeightAtSnapOff")]
        public string SQGHeightAtSnapOff { get; set; }
        [Description("CleaningAfterLastBoard")]
        public string CleaningAfterLastBoard { get; set; }
        [Description("CleaningFrequency")]
        public string CleaningFrequency { get; set; }
        [Description("CleaningSpeed")]
        public string CleaningSpeed { get; set; }
        [Description("CleaningMode")]
        public string CleaningMode { get; set; }
    }
}
