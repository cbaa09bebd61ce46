/*
 * Carries a list of SVID values, one per body item, filled by parsing and turned back into body
 * items by Encoding.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    public class S1F3 : BaseSxFx
    {
        public List<object> SVID = new List<object>();

        public S1F3()
        {
        }

        public S1F3(List<byte> bytes) : base(bytes)
        {
            // Appends each item's value in order; a body with no items leaves SVID empty.
            MessageBody.SubMessageBody.ForEach(t => SVID.Add(t.Message));
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // The body is built only when none exists, so SVID edits made after parsing or
                // after an earlier Encoding call are not sent.
                MessageBody = new SecsBody
                {
                    SubMessageBody = SVID.Select(t => t.ObjToMessage()).ToList()
                };
            }
            return base.Encoding();
        }
    }
}
