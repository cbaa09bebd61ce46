/*
 * Carries ECVs as a flat item list in the same order as the parsed children. Encoding rebuilds it
 * through SECSEx.ObjToMessage only if no body exists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SCADA.SECS
{
    public class S2F14 : BaseSxFx
    {
        public List<object> ECVs { get; set; } = new List<object>();
        public S2F14() { }
        public S2F14(List<byte> bytes) : base(bytes) 
        {
            MessageBody.SubMessageBody.ForEach(t => ECVs.Add(t.Message));
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody() { SubMessageBody = ECVs.Select(t => SECSEx.ObjToMessage(t)).ToList() };
            }
            return base.Encoding();
        }
    }
}
