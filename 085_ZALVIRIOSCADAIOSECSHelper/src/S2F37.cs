/*
 * Holds a boolean CEED and a CEID list, parsed from body items 0 and 1. Encoding writes them back
 * as a Boolean item followed by a list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    public class S2F37: BaseSxFx
    {
        public bool CEED { get; set; }
        public List<object> CEIDs { get; set; } = new List<object>();

        public S2F37()
        {
        }

        public S2F37(List<byte> bytes) : base(bytes)
        {
            // The value of item 0 is read straight into the bool, and the children of item 1
            // supply CEIDs in order; a body with fewer than two items throws.
            CEED = MessageBody.SubMessageBody[0].Message;
            CEIDs = MessageBody.SubMessageBody[1].SubMessageBody.Select(t => t.Message).ToList();
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new SecsBody
                {
                    SubMessageBody = new List<SecsBody>
                    {
                        new SecsBody
                        {
                            // The format of CEED is fixed at Boolean, while each CEID's format
                            // follows its runtime type, so a null CEID throws.
                            FormatCode = SecsFormatCode.Boolean,
                            Message = CEED
                        },
                        new SecsBody
                        {
                            SubMessageBody = CEIDs.Select(t=>new SecsBody
                            {
                                FormatCode = t.GetType().TypeToFormatCode(),
                                Message = t
                            }).ToList()
                        }
                    }
                };
            }
            return base.Encoding();
        }
    }
}
