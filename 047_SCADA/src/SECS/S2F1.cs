/*
 * Holds an SPID string and a LENGTH value, sent as a two-item list and read back from that list.
 */
using System.Collections.Generic;
using System.Text;

namespace SCADA.SECS
{
    public class S2F1 : BaseSxFx
    {
        public string SPID
        {
            get; set;
        }
        public object LENGTH
        {
            get; set;
        }
        public S2F1() { }
        public S2F1(List<byte> bytes) : base(bytes) 
        {
            // With fewer than two items both properties stay null rather than failing; any items
            // past the second are ignored.
            if (MessageBody.SubMessageBody.Count >= 2)
            {
                SPID = MessageBody.SubMessageBody[0].Message;
                LENGTH = MessageBody.SubMessageBody[1].Message;
            }
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // Items go in SPID-then-LENGTH order, matching the indexes the parser reads.
                MessageBody = new MessageBody() 
                {
                    SubMessageBody = new List<MessageBody>()
                    {
                        SECSEx.ObjToMessage(SPID),
                        SECSEx.ObjToMessage(LENGTH)
                    }
                };
            }
            return base.Encoding();
        }
    }
}
