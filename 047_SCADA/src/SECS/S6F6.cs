/*
 * Carries one grant code byte, read from the first byte of the received body and written as a
 * binary item when a new message is encoded. Unlike S6F2, the default constructor does not change
 * the header's reply flag.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace SCADA.SECS
{
    /// <summary>
    /// 分块传输数据报告状态流响应
    /// </summary>
    [Description("Multi-block Grant (MBG)(H->E)")]
    public class S6F6 : BaseSxFx
    {
        public byte GRANT6 { get; set; }
        public S6F6() { }
        public S6F6(List<byte> bytes) : base(bytes)
        {
            GRANT6 = MessageBody.Message[0];
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = SECSEx.ByteToBinMessage(GRANT6);
            }
            return base.Encoding();
        }
    }

}
