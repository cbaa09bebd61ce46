/*
 * Carries one byte, SPAACK, as a single binary item. A decoded body is re-encoded as received;
 * otherwise SPAACK alone is encoded.
 */
namespace SCADA.SECS
{
    using System.Collections.Generic;
    using System.Text;

    public class S2F4 : BaseSxFx
    {
        public S2F4() : base()
        {
        }

        public S2F4(List<byte> bytes) : base(bytes)
        {
            // Only the first byte of the body is read, and any further bytes are dropped.
            this.SPAACK = this.MessageBody.Message[0];
        }

        public byte SPAACK { get; set; }

        public override List<byte> Encoding()
        {
            if (this.MessageBody == null)
            {
                this.MessageBody = new MessageBody()
                {
                    FormatCode = SECSFormatCode.Bin,
                    Message = new List<byte> { this.SPAACK }
                };
            }

            return base.Encoding();
        }
    }
}
