/*
 * Reads and writes a two-item list body holding MID then EMID. Each is kept as received and
 * re-encoded with a format code taken from its runtime type, and a fresh body is built only when
 * none exists.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S3F9 : BaseSxFx
    {
        public object MID { get; set; }

        public object EMID { get; set; }

        public S3F9() { }

        public S3F9(List<byte> bytes)
            : base(bytes)
        {
            MID = this.MessageBody.SubMessageBody[0].Message;
            EMID = this.MessageBody.SubMessageBody[1].Message;
        }
        /// <summary>
        /// On a new instance, both MID and EMID must be non-null before this runs.
        /// </summary>
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        new MessageBody { FormatCode = SECSEx.TypeToFormatCode(MID.GetType()), Message = MID },
                        new MessageBody { FormatCode = SECSEx.TypeToFormatCode(EMID.GetType()), Message = EMID },
                    }
                };
            }
            return base.Encoding();
        }
    }
}
