/*
 * Lists tag fields registered under "BRAVOVO". Each string property's Description text is the key
 * that BRAVOVODevice uses in IoTags to publish the current file name, the status message and the
 * first five CSV columns of a row.
 */
using System.ComponentModel;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IO.CustomHelper;
using ZALVIRIO.SCADA.IO.CustomHelper.CustomAttribute;
using ZALVIRIO.SCADA.IO.CustomHelper.Extend;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IO.BRAVOVO.Model
{
    [TagRegister("BRAVOVO")]
    public class ColumnEntity
    {
        [Description("当前文件")]
        public string CurFileFullName { get; set; }

        [Description("Message")]
        public string Message { get; set; }

        [Description("产品条码")]
        public string ProductBarcode { get; set; }
        [Description("测试结果")]
        public string Result { get; set; }
        [Description("时间")]
        public string Date { get; set; }

        [Description("上电")]
        public string BurnResult { get; set; }
        [Description("烧录")]
        public string PowerOnResult { get; set; }





    }

}
