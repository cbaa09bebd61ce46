/*
 * Holds SPR as the entire body, a single item rather than a list. Parsing copies the body's
 * Message, and Encoding converts SPR with SECSEx.ObjToMessage.
 */
using System.Collections.Generic;
using System.Text;

namespace SCADA.SECS
{
    public class S2F10 : BaseSxFx
    {
        public object SPR { get; set; }
        public S2F10() { }
        public S2F10(List<byte> bytes) : base(bytes) 
        {
            SPR = MessageBody.Message;
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = SECSEx.ObjToMessage(SPR);
            }
            return base.Encoding();
        }
    }
}
