/*
 * Carries MDLN and SOFTREV as a two-item list of strings. S1F13 inherits this layout and these
 * members. The byte constructor reads the two items by position from the body that BaseSxFx
 * parses. Encoding builds them only when MessageBody is null.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S1F2 : BaseSxFx
    {
        public string MDLN { get; set; }

        public string SOFTREV { get; set; }

        /// <summary>
        /// A plain S1F2 is marked as not expecting a reply; S1F13's constructor sets the flag back
        /// to true after this runs.
        /// </summary>
        public S1F2() : base() { Header.RequireReply = false; }

        public S1F2(List<byte> bytes) : base(bytes)
        {
            // The cast throws if the item did not decode to a string.
            MDLN = (string)MessageBody.SubMessageBody[0].Message;
            SOFTREV = (string)MessageBody.SubMessageBody[1].Message;
        }

        public override List<byte> Encoding()
        {
            // A body that already exists is encoded unchanged, so setting MDLN or SOFTREV later
            // has no effect on the output.
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        new MessageBody
                        {
                            FormatCode = SECSFormatCode.String,
                            Message = MDLN,
                        },
                        new MessageBody
                        {
                            FormatCode = SECSFormatCode.String,
                            Message = SOFTREV,
                        },
                    },
                };
            }
            var r = base.Encoding();
            return r;
        }
    }
}
