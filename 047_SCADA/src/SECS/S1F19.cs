/*
 * Holds an object type followed by two lists, OBJID and ATTRID, as a three-item body. The byte
 * constructor reads them by position, and expects item 0 to be a value and items 1 and 2 to be
 * lists. Encoding picks each item's format code from its runtime type through
 * SECSEx.TypeToFormatCode. It builds the body only if none is present.
 */
using SCADA.Comm.GEMDriver.Extension;
using System.Collections.Generic;
using System.Linq;

namespace SCADA.SECS
{
    public class S1F19 : BaseSxFx
    {
        public object OBJTYPE { get; set; }
        public List<object> OBJID { get; set; } = new List<object>();
        public List<object> ATTRID { get; set; } = new List<object>();

        public S1F19() : base() { }

        public S1F19(List<byte> bytes) : base(bytes)
        {
            OBJTYPE = MessageBody.SubMessageBody[0].Message;
            // Each OBJID entry keeps its decoded value object, in the order it was received.
            MessageBody.SubMessageBody[1].SubMessageBody.ForEach(t =>
            {
                OBJID.Add(t.Message);
            });
            MessageBody.SubMessageBody[2].SubMessageBody.ForEach(t =>
            {
                ATTRID.Add(t.Message);
            });
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>(),
                };
                // OBJTYPE must be set before encoding, because its format code is taken from
                // OBJTYPE.GetType().
                MessageBody.SubMessageBody.Add(new MessageBody
                {
                    FormatCode = SECSEx.TypeToFormatCode(OBJTYPE.GetType()),
                    Message = OBJTYPE,
                });
                // An empty OBJID or ATTRID still gives an empty List item, so the body always has
                // exactly three items.
                MessageBody.SubMessageBody.Add(new MessageBody
                {
                    FormatCode = SECSFormatCode.List,
                    SubMessageBody = OBJID.Select(t => new MessageBody
                    {
                        FormatCode = SECSEx.TypeToFormatCode(t.GetType()),
                        Message = t,
                    }).ToList(),
                });
                MessageBody.SubMessageBody.Add(new MessageBody
                {
                    FormatCode = SECSFormatCode.List,
                    SubMessageBody = ATTRID.Select(t => new MessageBody
                    {
                        FormatCode = SECSEx.TypeToFormatCode(t.GetType()),
                        Message = t,
                    }).ToList(),
                });
            }
            var r = base.Encoding();
            return r;
        }
    }
}
