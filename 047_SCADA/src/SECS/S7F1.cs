/*
 * Models a message in stream 7, function 1 that carries PPID and LENGTH as a two-item list.
 * Decoding reads the first two sub-items of the parsed body. Encoding builds that list only when
 * no body exists, then leaves framing to BaseSxFx.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S7F1 : BaseSxFx
    {
        /// <summary>
        /// PPID(检查接收方是否有该PPID对应的程序数据)
        /// </summary>
        public object PPID { get; set; }

        public object LENGTH { get; set; }

        public S7F1() { }

        public S7F1(List<byte> bytes) : base(bytes)
        {
            PPID = MessageBody.SubMessageBody[0].Message;
            // The cast unboxes, so the second item's Message must hold an int or this throws.
            LENGTH = (int)MessageBody.SubMessageBody[1].Message;
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody()
                {
                    SubMessageBody = new List<MessageBody>(),
                };
                MessageBody.SubMessageBody.Add(PPID.ObjToMessage());
                MessageBody.SubMessageBody.Add(LENGTH.ObjToMessage());
            }
            var list = base.Encoding();
            return list;
        }
    }
}
