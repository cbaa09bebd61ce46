/*
 * Models a two-level nested body: item 0 is DATAID, and item 1 is a list of entries, each pairing
 * a RPTID with a list of VIDs. The constructor taking bytes unpacks that shape into DR objects.
 * Encoding rebuilds the shape from DATAID and DRs when no body exists yet, deriving each scalar's
 * format code from its runtime type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    /// <summary>
    /// One entry of the outer list: item 0 of an entry becomes RPTID and the children of item 1
    /// become VIDs.
    /// </summary>
    public class DR
    {
        public object RPTID { get; set; }
        public List<object> VIDs { get; set; }
    }

    public class S2F33: BaseSxFx
    {

        public object DATAID { get; set; }
        public List<DR> DRs { get; set; } = new List<DR>();

        public S2F33()
        {
        }

        public S2F33(List<byte> bytes) : base(bytes)
        {
            DATAID = MessageBody.SubMessageBody[0].Message;
            // Replaces the initialized empty list; an entry with fewer than two children throws on
            // indexing, and an empty outer list yields no DRs.
            DRs = MessageBody.SubMessageBody[1].SubMessageBody.Select(t => new DR
            {
                RPTID = t.SubMessageBody[0].Message,
                VIDs = t.SubMessageBody[1].SubMessageBody.Select(p => p.Message).ToList()
            }).ToList();
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new SecsBody
                {
                    SubMessageBody = new List<SecsBody>
                    {
                        new SecsBody
                        {
                            // GetType is called on DATAID, on each RPTID and on each VID, so none
                            // may be null when encoding; each VIDs list must also be non-null,
                            // since it is enumerated.
                            FormatCode = DATAID.GetType().TypeToFormatCode(),
                            Message = DATAID
                        },
                        new SecsBody
                        {
                            SubMessageBody = DRs.Select(t=>new SecsBody
                            {
                                SubMessageBody = new List<SecsBody>
                                {
                                    new SecsBody
                                    {
                                        FormatCode= t.RPTID.GetType().TypeToFormatCode(),
                                        Message = t.RPTID
                                    },
                                    new SecsBody
                                    {
                                        SubMessageBody = t.VIDs.Select(p=>new SecsBody
                                        {
                                            FormatCode = p.GetType().TypeToFormatCode(),
                                            Message = p
                                        }).ToList()
                                    }
                                }
                            }).ToList()
                        }
                    }
                };
            }
            return base.Encoding();
        }
    }
}
