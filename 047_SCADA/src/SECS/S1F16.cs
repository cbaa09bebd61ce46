/*
 * Reply that carries the single acknowledge byte OFLACK as one binary item rather than a list.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S1F16 : BaseSxFx
    {
        public byte OFLACK { get; set; }

        public S1F16()
        {
            Header.RequireReply = false;
        }

        public S1F16(List<byte> bytes) : base(bytes)
        {
            // The body itself is the binary item, and only its first byte is read.
            OFLACK = MessageBody.Message[0];
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // This builds a one-byte Bin body, for example OFLACK 0 gives a body with the
                // single byte 0.
                MessageBody = new MessageBody
                {
                    FormatCode = SECSFormatCode.Bin,
                    Message = new List<byte>
                    {
                        OFLACK,
                    }
                };
            }
            var r = base.Encoding();
            return r;
        }
    }
}
