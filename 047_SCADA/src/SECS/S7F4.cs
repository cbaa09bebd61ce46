/*
 * Carries the acknowledge byte ACKC7. It is decoded from the first byte of the body's message and
 * encoded as a one-byte item when no body is set.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace SCADA.SECS
{
    [Description("")]
    public class S7F4 : BaseSxFx
    {
        public S7F4() { }

        public S7F4(List<byte> bytes) : base(bytes)
        {
            ACKC7 = MessageBody.Message[0];
        }

        /// <summary>
        /// 0为下载成功
        /// </summary>
        public byte ACKC7 { get; set; }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new List<byte> { ACKC7 }.ObjToMessage();
            }
            return base.Encoding();
        }
    }
}
