/*
 * Carries one byte, TIACK, as a single binary item. A decoded body is re-encoded as received;
 * otherwise TIACK alone is encoded.
 */
namespace SCADA.SECS
{
    using System.Collections.Generic;
    using System.Text;

    public class S2F32 : BaseSxFx
    {
        public S2F32() : base()
        {
        }

        public S2F32(List<byte> bytes) : base(bytes)
        {
            // Only the first byte of the body is read, and any further bytes are dropped.
            this.TIACK = this.MessageBody.Message[0];
        }

        public byte TIACK { get; set; }

        public override List<byte> Encoding()
        {
            if (this.MessageBody == null)
            {
                this.MessageBody = new MessageBody()
                {
                    FormatCode = SECSFormatCode.Bin,
                    Message = new List<byte> { this.TIACK }
                };
            }

            return base.Encoding();
        }
    }
}
