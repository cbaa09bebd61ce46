/*
 * Reply that carries the single acknowledge byte ONLACK as one binary item, in the same layout as
 * S1F16.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S1F18 : BaseSxFx
    {
        public byte ONLACK { get; set; }

        /// <summary>
        /// Unlike S1F16, this constructor leaves Header.RequireReply as BaseSxFx sets it.
        /// </summary>
        public S1F18() : base() { }

        public S1F18(List<byte> bytes) : base(bytes)
        {
            // Only the first byte of the binary body is read.
            ONLACK = MessageBody.Message[0];
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    FormatCode = SECSFormatCode.Bin,
                    Message = new List<byte>
                    {
                        ONLACK,
                    }
                };
            }
            var r = base.Encoding();
            return r;
        }
    }
}
