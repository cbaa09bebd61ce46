/*
 * Reads the SV list from a parsed body and writes it back, one item per value, in Encoding.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    public class S1F4 : BaseSxFx
    {
        public List<object> SV = new List<object>();

        public S1F4()
        {
            // Only new instances clear this flag; parsed ones keep the header from their bytes.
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
                // Each value's format code comes from its runtime type, so a null entry in SV
                // throws at GetType.
                MessageBody = new SecsBody
                {
                    SubMessageBody = SV.Select(t => new SecsBody { FormatCode = t.GetType().TypeToFormatCode(), Message = t }).ToList()
                };
            }
            return base.Encoding();
        }
    }
}
