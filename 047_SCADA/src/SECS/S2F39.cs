/*
 * Converts between a flat two-item list body and DATAID and DATALENGTH, read by position. Encoding
 * builds the body only when none exists.
 */
namespace SCADA.SECS
{
    using System.Collections.Generic;
    using System.Text;

    public class S2F39 : BaseSxFx
    {
        public S2F39() : base()
        {
        }

        public S2F39(List<byte> bytes) : base(bytes)
        {
            this.DATAID = this.MessageBody.SubMessageBody[0].Message;
            this.DATALENGTH = this.MessageBody.SubMessageBody[1].Message;
        }

        public object DATAID { get; set; }
        public object DATALENGTH { get; set; }

        public override List<byte> Encoding()
        {
            if (this.MessageBody == null)
            {
                // Both values sit directly in the outer list, with no nested lists. Each takes its
                // format code from its runtime type, so both must be set before a new instance is
                // encoded.
                this.MessageBody = new MessageBody()
                {
                    SubMessageBody = new List<MessageBody>() {
                        new MessageBody { FormatCode = SECSEx.TypeToFormatCode(DATAID.GetType()), Message = DATAID },
                        new MessageBody { FormatCode = SECSEx.TypeToFormatCode(DATALENGTH.GetType()), Message = DATALENGTH }
                    }
                };
            }

            return base.Encoding();
        }
    }
}
