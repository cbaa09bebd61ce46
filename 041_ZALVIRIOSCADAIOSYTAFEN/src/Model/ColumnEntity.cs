/*
 * Lists, as string properties labelled by Description attributes, the tag set that SYTAFENDevice
 * passes to IoTags.Add<ColumnEntity> when it builds default addresses in designer mode.
 */
using ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute;
using System.ComponentModel;

namespace ZALVIRIO.SCADA.IO.SYTAFEN.Model
{
    [TagRegister("SYTAFEN")]
    public class ColumnEntity
    {
        [Description("Message")]
        public string Message { get; set; }
        [Description("ALARM")]
        public string ALARM { get; set; }
        [Description("MODE")]
        public string MODE { get; set; }
        [Description("TEMP")]
        public string TEMP { get; set; }
        [Description("HUMI")]
        public string HUMI { get; set; }
    }
}
