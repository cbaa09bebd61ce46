/*
 * Carries two binary items, TSIP then TSOP, as the first two entries of a list body. The byte
 * constructor reads them back from the MessageBody tree that BaseSxFx builds. Encoding builds that
 * tree from the properties only when no body exists yet.
 */
using SCADA.Comm.GEMDriver.Extension;
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S1F10 : BaseSxFx
    {
        public List<byte> TSIP { get; set; }

        public List<byte> TSOP { get; set; }

        public S1F10()
        {
            // Only this constructor turns off the reply flag; a decoded message keeps whatever
            // header BaseSxFx produced.
            Header.RequireReply = false;
        }

        public S1F10(List<byte> bytes) : base(bytes)
        {
            TSIP = MessageBody.SubMessageBody[0].Message;
            TSOP = MessageBody.SubMessageBody[1].Message;
        }

        public override List<byte> Encoding()
        {
            // An existing body, such as one kept from decoding, is reused unchanged, so later
            // edits to TSIP or TSOP are not encoded.
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        new MessageBody()
                        {
                            FormatCode = SECSFormatCode.Bin,
                            Message = TSIP
                        },
                        new MessageBody()
                        {
                            FormatCode = SECSFormatCode.Bin,
                            Message = TSOP
                        },
                    },
                };
            }
            base.Encoding();
            var r = base.Encoding();
            return r;
        }
    }
}
