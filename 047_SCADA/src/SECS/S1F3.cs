/*
 * Carries a flat list of SVID values. The bytes constructor copies each child item's Message in
 * order, and Encoding turns each value into an item with SECSEx.ObjToMessage.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SCADA.SECS
{
    public class S1F3 : BaseSxFx
    {
        public List<object> SVID = new List<object>();
        public S1F3() { }
        public S1F3(List<byte> bytes) : base(bytes)
        {
            MessageBody.SubMessageBody.ForEach(t =>
            {
                SVID.Add(t.Message);
            });
        }
        public override List<byte> Encoding()
        {
            // The body is built only when none exists, so a parsed message re-encodes its own
            // body.
            if (MessageBody == null)
            {
                MessageBody = new MessageBody() { SubMessageBody = SVID.Select(t => SECSEx.ObjToMessage(t)).ToList() };
            }
            return base.Encoding();
        }
    }
}
