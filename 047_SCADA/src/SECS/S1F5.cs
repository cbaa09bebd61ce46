/*
 * Wraps a single SFCD byte as the whole body. It is read directly from the body's Message and
 * encoded with the format code for the byte type.
 */
using System.Collections.Generic;
using System.Text;

namespace SCADA.SECS
{
    public class S1F5 : BaseSxFx
    {
        public byte SFCD { get; set; }
        public S1F5() { }
        public S1F5(List<byte> bytes) : base(bytes) 
        {
            SFCD = MessageBody.Message;
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody() { FormatCode = SECSEx.TypeToFormatCode(SFCD.GetType()), Message = SFCD };
            }
            return base.Encoding();
        }
    }
}
