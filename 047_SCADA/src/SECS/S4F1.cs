/*
 * Reads and writes a two-item list body of PTN then MID, each taken from its position as received.
 * Encoding builds the list only when no body exists, choosing each item's format code from the
 * value's runtime type.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S4F1 : BaseSxFx
    {
        public object PTN { get; set; }

        public object MID { get; set; }

        public S4F1() { }

        public S4F1(List<byte> bytes)
            : base(bytes)
        {
            PTN = this.MessageBody.SubMessageBody[0].Message;
            MID = this.MessageBody.SubMessageBody[1].Message;
        }

        /// <summary>
        /// On a new instance, PTN and MID must be non-null before encoding.
        /// </summary>
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        new MessageBody { FormatCode = SECSEx.TypeToFormatCode(PTN.GetType()), Message = PTN },
                        new MessageBody { FormatCode = SECSEx.TypeToFormatCode(MID.GetType()), Message = MID },
                    }
                };
            }
            return base.Encoding();
        }
    }
}
