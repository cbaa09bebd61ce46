/*
 * Reads and writes a two-item list body. Item 0 is a binary byte MF, and item 1 holds QUA as
 * received. Encoding builds that body only when none exists, then hands it to the base encoder.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S3F5 : BaseSxFx
    {
        public byte MF { get; set; }

        public object QUA { get; set; }

        public S3F5() { }

        public S3F5(List<byte> bytes)
            : base(bytes)
        {
            MF = this.MessageBody.SubMessageBody[0].Message[0];
            QUA = this.MessageBody.SubMessageBody[1].Message;
        }

        /// <summary>
        /// QUA must be non-null here, because its runtime type selects the format code of item 1.
        /// </summary>
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        new MessageBody { FormatCode = SECSFormatCode.Bin, Message = new List<byte> { MF } },
                        new MessageBody { FormatCode = SECSEx.TypeToFormatCode(QUA.GetType()), Message = QUA },
                    }
                };
            }
            return base.Encoding();
        }
    }
}
