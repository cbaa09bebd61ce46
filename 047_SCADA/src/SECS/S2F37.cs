/*
 * Converts between a two-item list body and a bool, CEED, plus a list of CEIDs. Encoding builds
 * the body only when none exists, so a decoded instance re-encodes the body it received.
 */
namespace SCADA.SECS
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public class S2F37 : BaseSxFx
    {
        public S2F37() : base()
        {
        }

        public S2F37(List<byte> bytes) : base(bytes)
        {
            this.CEED = this.MessageBody.SubMessageBody[0].Message;
            this.CEIDs = this.MessageBody.SubMessageBody[1].SubMessageBody.Select(t => t.Message).ToList();
        }

        public bool CEED { get; set; }

        public List<object> CEIDs { get; set; } = new List<object>();

        public override List<byte> Encoding()
        {
            if (this.MessageBody == null)
            {
                // CEED always uses the Boolean format code, while each CEID takes its code from
                // its runtime type. An empty CEIDs list encodes as an empty list item.
                this.MessageBody = new MessageBody()
                {
                    SubMessageBody = new List<MessageBody>() {
                        new MessageBody { FormatCode = SECSFormatCode.Boolean, Message = CEED },
                        new MessageBody { SubMessageBody = CEIDs.Select(t => new MessageBody { FormatCode = SECSEx.TypeToFormatCode(t.GetType()), Message = t }).ToList() }
                    }
                };
            }

            return base.Encoding();
        }
    }
}
