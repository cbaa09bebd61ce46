/*
 * Holds the SV values as a flat item list. Unlike S1F3, Encoding sets each item's format code from
 * the value's runtime type, so no value may be null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SCADA.SECS
{
    public class S1F4 : BaseSxFx
    {
        public List<object> SV = new List<object>();
        public S1F4()
        {
            // An instance built for sending does not ask the peer to reply; the bytes constructor
            // leaves the header to the base.
            Header.RequireReply = false;
        }
        public S1F4(List<byte> bytes) : base(bytes)
        {
            SV = MessageBody.SubMessageBody.Select(t => t.Message).ToList();
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody() { SubMessageBody = SV.Select(t => new MessageBody() { FormatCode = SECSEx.TypeToFormatCode(t.GetType()), Message = t }).ToList() };
            }
            return base.Encoding();
        }
    }
}
