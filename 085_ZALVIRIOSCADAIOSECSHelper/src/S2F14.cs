/*
 * Copies each body item's value into ECVs in order when parsing, and converts the values back with
 * ObjToMessage when encoding.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    public class S2F14: BaseSxFx
    {
        public List<object> ECVs { get; set; } = new List<object>();

        public S2F14()
        {
        }

        public S2F14(List<byte> bytes) : base(bytes)
        {
            MessageBody.SubMessageBody.ForEach(t => ECVs.Add(t.Message));
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // Built only if MessageBody is null; an existing body, whether parsed or built by
                // an earlier call, is sent unchanged.
                MessageBody = new SecsBody
                {
                    SubMessageBody = ECVs.Select(t => t.ObjToMessage()).ToList()
                };
            }
            return base.Encoding();
        }
    }
}
