/*
 * Carries one SPID string as a single, non-list body: parsing reads the body's own value, and
 * Encoding writes it back as a String item when no body exists.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    public class S2F5 : BaseSxFx
    {
        public string SPID { get; set; }

        public S2F5()
        {
        }

        public S2F5(List<byte> bytes) : base(bytes)
        {
            SPID = MessageBody.Message;
        }

        public override List<byte> Encoding()
        {
            if(MessageBody == null)
            {
                MessageBody = new SecsBody
                {
                    FormatCode = SecsFormatCode.String,
                    Message = SPID
                };
            }
            return base.Encoding();
        }
    }
}
