/*
 * Carries one byte, ERACK, as a single binary item.
 */
namespace SCADA.SECS
{
    using System.Collections.Generic;
    using System.Text;

    public class S2F38 : BaseSxFx
    {
        public S2F38() : base()
        {
        }

        public S2F38(List<byte> bytes) : base(bytes)
        {
            this.ERACK = this.MessageBody.Message[0];
        }

        public byte ERACK { get; set; }

        public override List<byte> Encoding()
        {
            // The body is rebuilt on every call, so any decoded body is replaced and only ERACK's
            // current value is encoded.
            this.MessageBody = new MessageBody()
            {
                FormatCode = SECSFormatCode.Bin,
                Message = new List<byte> { this.ERACK }
            };

            return base.Encoding();
        }
    }
}
