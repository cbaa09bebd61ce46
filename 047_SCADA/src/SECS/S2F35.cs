/*
 * Converts between a two-item list body and DATAID plus a list of LER entries. Decoding reads
 * positions 0 and 1 of the outer list. Encoding builds the same shape only while MessageBody is
 * null, so edits to a decoded instance are not re-encoded.
 */
namespace SCADA.SECS
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public class S2F35 : BaseSxFx
    {
        public S2F35() : base()
        {
        }

        public S2F35(List<byte> bytes) : base(bytes)
        {
            this.DATAID = this.MessageBody.SubMessageBody[0].Message;
            this.LERs = MessageBody.SubMessageBody[1].SubMessageBody.Select(t => new LER()
            {
                CEID = t.SubMessageBody[0].Message,
                RPTIDs = t.SubMessageBody[1].SubMessageBody.Select(p => p.Message).ToList()
            }).ToList();
        }

        public object DATAID { get; set; }

        public List<LER> LERs { get; set; } = new List<LER>();

        public override List<byte> Encoding()
        {
            if (this.MessageBody == null)
            {
                // Builds list {DATAID, list of LERs}, where each LER is list {CEID, list of
                // RPTIDs}. For example, DATAID 1 with one LER of CEID 5 and RPTIDs 10 and 11 gives
                // {1, {{5, {10, 11}}}}. DATAID, each CEID, each RPTIDs list and each RPTID must be
                // non-null.
                this.MessageBody = new MessageBody()
                {
                    SubMessageBody = new List<MessageBody>() {
                        new MessageBody { FormatCode = SECSEx.TypeToFormatCode(DATAID.GetType()), Message = DATAID },
                        new MessageBody { SubMessageBody = LERs.Select(t => new MessageBody {
                            SubMessageBody = new List<MessageBody> {
                                new MessageBody { FormatCode = SECSEx.TypeToFormatCode(t.CEID.GetType()), Message = t.CEID },
                                new MessageBody { SubMessageBody = t.RPTIDs.Select(p => new MessageBody { FormatCode = SECSEx.TypeToFormatCode(p.GetType()), Message = p }).ToList() }
                            }
                        }).ToList() }
                    }
                };
            }

            return base.Encoding();
        }
    }

    public class LER
    {
        public object CEID { get; set; }

        public List<object> RPTIDs { get; set; }
    }
}
