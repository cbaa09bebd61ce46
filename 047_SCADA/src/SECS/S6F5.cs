/*
 * Multi-block inquiry that takes its fields, decoding and body building from S2F39; its Encoding
 * override only passes through to that class.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace SCADA.SECS
{
    /// <summary>
    /// 分块传输数据报告状态流
    /// </summary>
    [Description("Multi-block Data Send Inquire (MBI)(E->H)")]
    public class S6F5 : S2F39
    {
        public S6F5() { }
        public S6F5(List<byte> bytes) : base(bytes) { }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
            }
            return base.Encoding();
        }
    }
}
