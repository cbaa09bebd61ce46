/*
 * Declares the string tags of the ICTSimba device; ICTSimbaDevice passes this type to IoTags.Add,
 * and each property's Description text equals a key it uses with IoTags. The first receives the
 * path of the file being processed, Message an error text, an empty string or OK, and the fifteen
 * column properties the first line's comma-separated fields in order.
 */
using ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute;

namespace ZALVIRIO.SCADA.IO.ICTSimba.Model
{
    [TagRegister("ICTSimba")]
    public class ColumnEntity
    {
        /// <summary>
        /// The Description text, not the property name, is the key ICTSimbaDevice writes the file
        /// path under.
        /// </summary>
        [System.ComponentModel.Description("当前文件")]
        public string CurFileFullName { get; set; }

        [System.ComponentModel.Description("Message")]
        public string Message { get; set; }

        /// <summary>
        /// Columns one to ten are required; a line with fewer than ten fields is rejected before
        /// any column is written.
        /// </summary>
        [System.ComponentModel.Description("FirstColumn")]
        public string FirstColumn { get; set; }

        [System.ComponentModel.Description("SecondColumn")]
        public string SecondColumn { get; set; }

        [System.ComponentModel.Description("ThirdColumn")]
        public string ThirdColumn { get; set; }

        [System.ComponentModel.Description("FourthColumn")]
        public string FourthColumn { get; set; }

        [System.ComponentModel.Description("FifthColumn")]
        public string FifthColumn { get; set; }

        [System.ComponentModel.Description("SixthColumn")]
        public string SixthColumn { get; set; }
        [System.ComponentModel.Description("SeventhColumn")]
        public string SeventhColumn { get; set; }

        [System.ComponentModel.Description("EighthColumn")]
        public string EighthColumn { get; set; }
        [System.ComponentModel.Description("NinthColumn")]
        public string NinthColumn { get; set; }

        [System.ComponentModel.Description("TenthColumn")]
        public string TenthColumn { get; set; }
        /// <summary>
        /// Columns eleven to fifteen become empty strings when the line has too few fields.
        /// </summary>
        [System.ComponentModel.Description("EleventhColumn")]
        public string EleventhColumn { get; set; }
        /// <summary>
        /// The Description spelling here must match the TwelfColumn key used in ICTSimbaDevice.
        /// </summary>
        [System.ComponentModel.Description("TwelfColumn")]
        public string TwelfColumn { get; set; }
        [System.ComponentModel.Description("ThirteenthColumn")]
        public string ThirteenthColumn { get; set; }
        [System.ComponentModel.Description("FourteenthColumn")]
        public string FourteenthColumn { get; set; }
        [System.ComponentModel.Description("FifteenthColumn")]
        public string FifteenthColumn { get; set; }
    }
}
