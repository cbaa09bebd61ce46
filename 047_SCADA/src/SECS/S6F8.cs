/*
 * Reply that reuses the S6F3 data-set layout unchanged for decoding and encoding.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace SCADA.SECS
{
    /// <summary>
    /// 获取数据响应
    /// </summary>
    [Description("Data Transfer Request (DDR)(H->E[reply])")]
    public class S6F8 : S6F3
    {
        public S6F8() { }
        public S6F8(List<byte> bytes) : base(bytes) { }
    }
}
