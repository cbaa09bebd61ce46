/*
 * Two message types that add no fields of their own. S6F12 reuses the one-byte acknowledge of
 * S6F2, and S6F16 reuses the S6F11 event report layout for decoding and encoding.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace SCADA.SECS
{
    /// <summary>
    /// 事件报告结果 （回复GEM主机）
    /// </summary>
    [Description("Event Report Acknowledge (ERA)")]
    public class S6F12 : S6F2
    {
        public S6F12() { }
        public S6F12(List<byte> bytes) : base(bytes) { }
        public override List<byte> Encoding()
        {
            // Body building is left to S6F2, which creates the one-byte body when none exists.
            if (MessageBody == null) { }
            return base.Encoding();
        }
    }
    /// <summary>
    /// 事件报告 （通知HOST主机）
    /// </summary>
    [Description("Event Report Data (ERD)")]
    public class S6F16 : S6F11
    {
        public S6F16() { }
        public S6F16(List<byte> bytes) : base(bytes) { }
    }
}
