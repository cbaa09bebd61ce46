/*
 * Sends a process program as a list of PPID followed by PPIBODY, which the byte constructor takes
 * from the first two sub-items of the decoded body.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace SCADA.SECS
{
    /// <summary>
    /// Process Program Send (PPS) 
    /// </summary>
    [Description("Process Program Send (PPS) ")]
    public class S7F3 : BaseSxFx
    {
        public S7F3() : base() { }

        public S7F3(List<byte> bytes) : base(bytes)
        {
            PPID = MessageBody.SubMessageBody[0].Message;
            PPIBODY = MessageBody.SubMessageBody[1].Message;
        }

        public object PPID { get; set; }
        public object PPIBODY { get; set; }

        public override List<byte> Encoding()
        {
            // The list is built only while MessageBody is null, so after a decode or a first
            // encode, changing PPID or PPIBODY no longer alters the bytes produced.
            if (MessageBody == null)
            {
                MessageBody = new MessageBody()
                {
                    SubMessageBody = new List<MessageBody>(),
                };
                MessageBody.SubMessageBody.Add(PPID.ObjToMessage());
                MessageBody.SubMessageBody.Add(PPIBODY.ObjToMessage());
            }
            var list = base.Encoding();
            return list;
        }
    }
}
