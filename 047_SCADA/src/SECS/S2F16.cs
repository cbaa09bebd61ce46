/*
 * Holds the EAC byte. Parsing takes the first element of the body's Message, and Encoding wraps
 * EAC with SECSEx.ByteToBinMessage when no body exists.
 */
using System.Collections.Generic;
using System.Text;

namespace SCADA.SECS
{
    public class S2F16 : BaseSxFx
    {
        public byte EAC { get; set; }
        public S2F16() { }
        public S2F16(List<byte> bytes) : base(bytes) 
        {
            EAC = MessageBody.Message[0];
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = SECSEx.ByteToBinMessage(EAC);
            }
            return base.Encoding();
        }
    }
}
