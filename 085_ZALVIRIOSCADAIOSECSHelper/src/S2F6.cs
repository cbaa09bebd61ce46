/*
 * Carries SPD bytes as a single Bin body item. The bytes are read from the body's value on parsing
 * and written back by Encoding when no body is set.
 */
using System.Collections.Generic;
using System.Text;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    public class S2F6 : BaseSxFx
    {
        public List<byte> SPD { get; set; }

        public S2F6()
        {
        }

        public S2F6(List<byte> bytes) : base(bytes)
        {
            SPD = MessageBody.Message;
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new SecsBody
                {
                    FormatCode = SecsFormatCode.Bin,
                    Message = SPD
                };
            }
            return base.Encoding();
        }
    }
}
