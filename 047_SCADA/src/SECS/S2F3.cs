/*
 * Carries a byte list, SPD. Decoding copies the parsed body's Message into it. Encoding builds one
 * item from it, but only when no body exists yet.
 */
using System.Collections.Generic;
using System.Text;

namespace SCADA.SECS
{
    public class S2F3 : BaseSxFx
    {
        public List<byte> SPD { get; set; }
        public S2F3() : base()
        {
        }
        public S2F3(List<byte> bytes) : base(bytes)
        {
            SPD = this.MessageBody.Message;
        }
        public override List<byte> Encoding()
        {
            // For a new instance, SPD must be set before encoding, because its runtime type
            // chooses the format code.
            if (MessageBody == null)
            {
                MessageBody = new MessageBody()
                {
                    FormatCode = SECSEx.TypeToFormatCode(SPD.GetType()),
                    Message = SPD
                };
            }

            var result = base.Encoding();
            return result;
        }
    }
}
