/*
 * Holds a list of SVID values, each one an item in a list body, and converts between that list and
 * the MessageBody tree.
 */
using SCADA.Comm.GEMDriver.Extension;
using System.Collections.Generic;
using System.Linq;

namespace SCADA.SECS
{
    public class S1F11 : BaseSxFx
    {
        public List<object> SVID = new List<object>();

        public S1F11() : base() { }

        public S1F11(List<byte> bytes) : base(bytes)
        {
            // The item order is kept, so SVID[0] is the first item of the body.
            MessageBody.SubMessageBody.ForEach(t =>
            {
                SVID.Add(t.Message);
            });
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // Each item's format code comes from its runtime type, so a null SVID entry fails
                // at GetType.
                MessageBody = new MessageBody()
                {
                    SubMessageBody = SVID.Select(t => new MessageBody
                    {
                        FormatCode = SECSEx.TypeToFormatCode(t.GetType()),
                        Message = t,
                    }).ToList(),
                };
            }
            var list = base.Encoding();
            return list;
        }
    }
}
