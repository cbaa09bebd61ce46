/*
 * Carries a single ACKC5 byte as a binary body, read from the body's first byte and rebuilt by
 * ByteToBinMessage when encoding.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    [Description("Alarm Report Acknowledge (ARA) (H->E)")]
    public class S5F2 : BaseSxFx
    {
        public byte ACKC5 { get; set; }

        public S5F2()
        {
            // Only a newly built acknowledgement clears this; a parsed one keeps its received
            // header.
            Header.RequireReply = false;
        }

        public S5F2(List<byte> bytes) : base(bytes)
        { 
            ACKC5 = MessageBody.Message[0];
        }

        public override List<byte> Encoding()
        {
            if(MessageBody == null)
            {
                MessageBody = ACKC5.ByteToBinMessage();
            }
            return base.Encoding();
        }
    }
}
