/*
 * Converts between a two-item list body and DATAID plus a list of DR entries. Decoding reads
 * positions 0 and 1 of the outer list. Encoding builds the same shape only while MessageBody is
 * null, so edits to a decoded instance are not re-encoded.
 */
namespace SCADA.SECS
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public class S2F33 : BaseSxFx
    {
        public S2F33() : base()
        {
        }

        public S2F33(List<byte> bytes) : base(bytes)
        {
            this.DATAID = this.MessageBody.SubMessageBody[0].Message;
            this.DRs = MessageBody.SubMessageBody[1].SubMessageBody.Select(t => new DR()
            {
                RPTID = t.SubMessageBody[0].Message,
                VIDs = t.SubMessageBody[1].SubMessageBody.Select(p => p.Message).ToList()
            }).ToList();
        }

        public object DATAID { get; set; }

        public List<DR> DRs { get; set; } = new List<DR>();

        public override List<byte> Encoding()
        {
            if (this.MessageBody == null)
            {
                // Builds list {DATAID, list of DRs}, where each DR is list {RPTID, list of VIDs}.
                // For example, DATAID 1 with one DR of RPTID 10 and VIDs 100 and 101 gives {1,
                // {{10, {100, 101}}}}. DATAID, each RPTID, each VIDs list and each VID must be
                // non-null.
                this.MessageBody = new MessageBody()
                {
                    SubMessageBody = new List<MessageBody>() {
                        new MessageBody { FormatCode = SECSEx.TypeToFormatCode(DATAID.GetType()), Message = DATAID },
                        new MessageBody { SubMessageBody = DRs.Select(t => new MessageBody {
                            SubMessageBody = new List<MessageBody> {
                                new MessageBody { FormatCode = SECSEx.TypeToFormatCode(t.RPTID.GetType()), Message = t.RPTID },
                                new MessageBody { SubMessageBody = t.VIDs.Select(p => new MessageBody { FormatCode = SECSEx.TypeToFormatCode(p.GetType()), Message = p }).ToList() }
                            }
                        }).ToList() }
                    }
                };
            }

            return base.Encoding();
        }
    }

    public class DR
    {
        public object RPTID { get; set; }

        public List<object> VIDs { get; set; }
    }
}
