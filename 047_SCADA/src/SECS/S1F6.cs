/*
 * Carries one SFCD byte as a one-byte binary item. Parsing takes the first element of the body's
 * Message, and default instances do not request a reply.
 */
using System.Collections.Generic;
using System.Text;

namespace SCADA.SECS
{
    public class S1F6 : BaseSxFx
    {
        public byte SFCD { get; set; }
        public S1F6() { Header.RequireReply = false; }
        public S1F6(List<byte> bytes) : base(bytes) 
        {
            SFCD = (byte)MessageBody.Message[0];
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody() { FormatCode = SECSFormatCode.Bin, Message = new List<byte>() { SFCD } };
            }
            return base.Encoding();
        }
    }
}
