/*
 * Carries one byte RRACK as the entire body. Parsing reads the body's first byte, and encoding
 * wraps RRACK through SECSEx.ByteToBinMessage only when no body exists yet.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S4F18 : BaseSxFx
    {
        /// <summary>
        /// 接受要求代碼
        /// </summary>
        public byte RRACK { get; set; }

        public S4F18() { }

        public S4F18(List<byte> bytes)
            : base(bytes)
        {
            RRACK = this.MessageBody.Message[0];
        }
        public override List<byte> Encoding()
        {
            if (this.MessageBody == null)
            {
                MessageBody = SECSEx.ByteToBinMessage(RRACK);
            }
            return base.Encoding();
        }
    }
}
