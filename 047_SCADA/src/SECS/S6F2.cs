/*
 * Carries a single acknowledge code byte, read from the first byte of the body and written back as
 * a binary item.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace SCADA.SECS
{
    [Description("")]
    public class S6F2 : BaseSxFx
    {
        public byte ACKC6 { get; set; }
        /// <summary>
        /// Messages created for sending are marked as needing no reply.
        /// </summary>
        public S6F2() => Header.RequireReply = false;

        public S6F2(List<byte> bytes) : base(bytes)
        {
            ACKC6 = MessageBody.Message[0];
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = SECSEx.ByteToBinMessage(ACKC6);
            }
            return base.Encoding();
        }
    }
}
