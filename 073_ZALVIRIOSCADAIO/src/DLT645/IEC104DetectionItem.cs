using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.DLT645
{
    /// <summary>
    /// 103对象探测项
    /// </summary>
    class IEC104DetectionItem
    {
        /// <summary>
        /// 小数位数
        /// </summary>
        public int DecimalPlaces { get; set; }


        /// <summary>
        /// 探测数据长度
        /// </summary>
        public int ByteCount { get; set; }



        /// <summary>
        /// 功能码集,不同的功能码对应的数据格式可能不一样
        /// </summary>
        public List<byte> FunctionCode { get; set; }
    }
}
