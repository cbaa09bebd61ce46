/*
 * Declares the tags a JTE800 device exposes; CreateDefaultAddresses registers them from this
 * class.
 */
using ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute;
using ZALVIRIO.SCADA.IO.CustomHelper.Extend;
using System.ComponentModel;

namespace ZALVIRIO.SCADA.IO.JTE800.Model
{
    /// <summary>
    /// Each Description text is the tag name the device uses in IoTags lookups. The "当前文件" and
    /// "Message" tags hold the file being parsed and its status. The parsed line keys, such as
    /// "运输马达", and the zone names Zone1–Zone6 must match these texts exactly, or their values are
    /// dropped.
    /// </summary>
    [TagRegister("JTE800")]
    public class ColumnEntity
    {
        [Description("当前文件")]
        public string CurFileFullName { get; set; }
        [Description("Message")]
        public string Message { get; set; }
        [Description("日期")]
        public string Date { get; set; }
        [Description("时间")]
        public string Time { get; set; }
        [Description("设备状态")]
        public string EquStatus { get; set; }
        [Description("供电状况")]
        public string PowerSupply { get; set; }
        [Description("热风马达")]
        public string HotMotor { get; set; }
        [Description("运输马达")]
        public string TransportMotor { get; set; }
        [Description("掉板状况")]
        public string FallingBoard { get; set; }
        [Description("盖子")]
        public string Lid { get; set; }
        [Description("紧急制")]
        public string Urgent { get; set; }
        [Description("后备电源")]
        public string BackupEnergy { get; set; }
        [Description("Zone1")]
        public string Zone1 { get; set; }
        [Description("Zone2")]
        public string Zone2 { get; set; }
        [Description("Zone3")]
        public string Zone3 { get; set; }
        [Description("Zone4")]
        public string Zone4 { get; set; }
        [Description("Zone5")]
        public string Zone5 { get; set; }
        [Description("Zone6")]
        public string Zone6 { get; set; }
    }
}
