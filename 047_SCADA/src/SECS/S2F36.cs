/*
 * Carries one byte, LRACK, as a single binary item. A decoded body is re-encoded as received;
 * otherwise LRACK alone is encoded.
 */
namespace SCADA.SECS
{
    using System.Collections.Generic;
    using System.Text;

    public class S2F36 : BaseSxFx
    {
        public S2F36() : base()
        {
        }

        public S2F36(List<byte> bytes) : base(bytes)
        {
            // Only the first byte of the body is read, and any further bytes are dropped.
            this.LRACK = this.MessageBody.Message[0];
        }

        public byte LRACK { get; set; }

        public override List<byte> Encoding()
        {
            if (this.MessageBody == null)
            {
                this.MessageBody = new MessageBody()
                {
                    FormatCode = SECSFormatCode.Bin,
                    Message = new List<byte> { this.LRACK }
                };
            }

            return base.Encoding();
        }
    }
}
