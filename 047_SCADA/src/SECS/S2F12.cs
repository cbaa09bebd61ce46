/*
 * Carries SPIDs as a flat list of string items. The bytes constructor appends each child's Message
 * in order, and Encoding converts each string with SECSEx.ObjToMessage when no body exists yet.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SCADA.SECS
{
    public class S2F12 : BaseSxFx
    {
        public List<string> SPIDs { get; set; } = new List<string>();
        public S2F12() { }
        public S2F12(List<byte> bytes) : base(bytes) 
        {
            MessageBody.SubMessageBody.ForEach(t => SPIDs.Add(t.Message));
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody() { SubMessageBody = SPIDs.Select(t => SECSEx.ObjToMessage(t)).ToList() };
            }
            return base.Encoding();
        }
    }
}
