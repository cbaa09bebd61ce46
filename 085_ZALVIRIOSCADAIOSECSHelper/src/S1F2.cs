/*
 * Holds two strings that map to a two-item body: parsing reads them from items 0 and 1. Encoding
 * builds that list from the properties, but only when no body exists yet.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    public class S1F2 : BaseSxFx
    {
        public string MDLN { get; set; }
        public string SOFTREV { get; set; }

        public S1F2()
        {
            // Only newly built instances clear this flag; one parsed from bytes keeps the header
            // it arrived with.
            Header.RequireReply = false;
        }

        public S1F2(List<byte> bytes) : base(bytes)
        {
            MDLN = MessageBody.SubMessageBody[0].Message;
            SOFTREV = MessageBody.SubMessageBody[1].Message;
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new SecsBody
                {
                    SubMessageBody = new List<SecsBody>
                    {
                        new SecsBody{ FormatCode = SecsFormatCode.String, Message = MDLN },
                        new SecsBody{ FormatCode = SecsFormatCode.String, Message = SOFTREV }
                    }
                };
            }
            return base.Encoding();
        }
    }
}
