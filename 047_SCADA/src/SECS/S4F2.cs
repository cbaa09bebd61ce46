/*
 * Carries one byte RSACK as the whole body. Parsing reads it from the first byte, and when no body
 * exists yet, encoding wraps it with SECSEx.ByteToBinMessage before the base encoder runs.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S4F2 : BaseSxFx
    {
        /// <summary>
        /// 回應碼
        ///   0. 成功
        ///   1. 不成功
        /// </summary>
        public byte RSACK { get; set; }

        public S4F2() { }

        public S4F2(List<byte> bytes)
            : base(bytes)
        {
            RSACK = this.MessageBody.Message[0];
        }
        public override List<byte> Encoding()
        {
            if (this.MessageBody == null)
            {
                MessageBody = SECSEx.ByteToBinMessage(RSACK);
            }
            return base.Encoding();
        }
    }
}
