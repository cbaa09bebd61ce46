/*
 * Carries one byte, DRACK, as a single binary item.
 */
namespace SCADA.SECS
{
    using System.Collections.Generic;
    using System.Text;

    public class S2F34 : BaseSxFx
    {
        public S2F34() : base()
        {
        }

        public S2F34(List<byte> bytes) : base(bytes)
        {
            this.DRACK = this.MessageBody.Message[0];
        }

        public byte DRACK { get; set; }

        public override List<byte> Encoding()
        {
            // The body is rebuilt on every call, so any decoded body is replaced and only DRACK's
            // current value is encoded.
            this.MessageBody = new MessageBody()
            {
                FormatCode = SECSFormatCode.Bin,
                Message = new List<byte> { this.DRACK }
            };

            return base.Encoding();
        }
    }
}
