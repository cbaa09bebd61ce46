using System.ComponentModel;

namespace ZALVIRIO.SCADA.DataHelper.Enums
{
    /// <summary>
    /// IO and Tag share the description TagRecord, so a description alone cannot tell them apart.
    /// </summary>
    public enum RecordType
    {
        /// <summary>
        /// IO类型
        /// </summary>
        [Description("TagRecord")]
        IO,
        /// <summary>
        /// Tag 类型
        /// </summary>
        [Description("TagRecord")]
        Tag,
        /// <summary>
        /// 报警类型
        /// </summary>
        [Description("Alarm")]
        Alarm
    }
}
