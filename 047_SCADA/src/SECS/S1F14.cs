/*
 * Carries COMMACK as one byte item, followed by a nested two-item list with MDLN and SOFTREV.
 * Decoding reads these from fixed positions in the body that BaseSxFx parses. Encoding builds the
 * same two-level layout only when MessageBody is null.
 */
using SCADA.Comm.GEMDriver.Extension;
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S1F14 : BaseSxFx
    {
        public byte COMMACK { get; set; }

        public string MDLN { get; set; }

        public string SOFTREV { get; set; }

        public S1F14()
        {
            Header.RequireReply = false;
        }

        public S1F14(List<byte> bytes) : base(bytes)
        {
            // Only the first byte of the first item is kept; any further bytes are ignored.
            COMMACK = MessageBody.SubMessageBody[0].Message[0];
            // The second top-level item is itself a list: index 0 is MDLN and index 1 is SOFTREV.
            MDLN = MessageBody.SubMessageBody[1].SubMessageBody[0].Message;
            SOFTREV = MessageBody.SubMessageBody[1].SubMessageBody[1].Message;
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>(),
                };
                // COMMACK becomes a single Byte-format item, ahead of the nested list.
                MessageBody.SubMessageBody.Add(new MessageBody { FormatCode = SECSFormatCode.Byte, Message = COMMACK });
                MessageBody.SubMessageBody.Add(new MessageBody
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
                });
            }
            var r = base.Encoding();
            return r;
        }
    }
}
