/*
 * Carries ECIDs as a flat item list, appended from each parsed child in order. Encoding builds one
 * item per ID through SECSEx.ObjToMessage, but only when MessageBody is null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SCADA.SECS
{
    public class S2F13 : BaseSxFx
    {
        public List<object> ECIDs { get; set; } = new List<object>();
        public S2F13() { }
        public S2F13(List<byte> bytes) : base(bytes) 
        {
            MessageBody.SubMessageBody.ForEach(t => ECIDs.Add(t.Message));
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody() { SubMessageBody = ECIDs.Select(t => SECSEx.ObjToMessage(t)).ToList() };
            }
            return base.Encoding();
        }
    }
}
