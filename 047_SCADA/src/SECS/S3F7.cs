/*
 * Reads and writes a three-item list body: a binary byte MF, then QUA and MID as raw messages. The
 * constructor reads them by position, and encoding rebuilds the same order only when no body
 * exists yet.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S3F7 : BaseSxFx
    {
        public byte MF { get; set; }

        public object QUA { get; set; }

        public object MID { get; set; }

        public S3F7() { }

        public S3F7(List<byte> bytes)
            : base(bytes)
        {
            MF = this.MessageBody.SubMessageBody[0].Message[0];
            QUA = this.MessageBody.SubMessageBody[1].Message;
            MID = this.MessageBody.SubMessageBody[2].Message;
        }

        /// <summary>
        /// On a new instance, QUA and MID must both be non-null before encoding, since the runtime
        /// type of each picks its format code.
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
                        new MessageBody { FormatCode = SECSEx.TypeToFormatCode(MID.GetType()), Message = MID },
                    }
                };
            }
            return base.Encoding();
        }
    }
}
