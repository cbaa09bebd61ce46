/*
 * Holds ECIDs read from each body item at parse time, and turns them back into body items through
 * ObjToMessage when encoding.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    public class S2F13 : BaseSxFx
    {
        public List<object> ECIDs { get; set; } = new List<object>();

        public S2F13()
        {
        }

        public S2F13(List<byte> bytes) : base(bytes)
        {
            MessageBody.SubMessageBody.ForEach(t=>ECIDs.Add(t.Message));
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // Skipped once a body exists, so ECIDs changed after parsing or after a first
                // Encoding call are not encoded.
                MessageBody = new SecsBody
                {
                    SubMessageBody = ECIDs.Select(t=>t.ObjToMessage()).ToList()
                };
            }
            return base.Encoding();
        }
    }
}
