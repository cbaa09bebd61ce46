/*
 * Maps a nested list body: DATAID, then a two-item list of TRJOBNAME and a list of TJ entries,
 * each entry a twelve-item list of TR fields in fixed order. The constructor walks those positions
 * into properties, and encoding rebuilds the same tree through SECSEx.ObjToMessage only when no
 * body exists.
 */
using System.Collections.Generic;
using System.Linq;

namespace SCADA.SECS
{
    public class S4F19 : BaseSxFx
    {
        public object DATAID { get; set; }

        /// <summary>
        /// 工作路由的名稱
        /// </summary>
        public string TRJOBNAME { get; set; }

        /// <summary>
        /// Starts empty so a new instance encodes an empty TJ list instead of calling Select on
        /// null; the parsing constructor replaces it.
        /// </summary>
        public List<TJ> TJs { get; set; } = new List<TJ>();

        public S4F19() { }

        public S4F19(List<byte> bytes)
            : base(bytes)
        {
            DATAID = this.MessageBody.SubMessageBody[0].Message;
            // TRJOBNAME is item 0 of the second top-level item, not a top-level item itself.
            TRJOBNAME = this.MessageBody.SubMessageBody[1].SubMessageBody[0].Message;
            // Creates one TJ per child of the inner list, so an empty list gives no TJs. Each
            // child needs at least twelve items, and indexes 0 to 11 here must match the order
            // written in Encoding.
            TJs = this.MessageBody.SubMessageBody[1].SubMessageBody[1].SubMessageBody.Select(t => new TJ
            {
                TRLINK = t.SubMessageBody[0].Message,
                TRPORT = t.SubMessageBody[1].Message,
                TROBJNAME = t.SubMessageBody[2].Message,
                TROBJTYPE = t.SubMessageBody[3].Message,
                TRROLE = t.SubMessageBody[4].Message,
                TRRCP = t.SubMessageBody[5].Message,
                TRPTNR = t.SubMessageBody[6].Message,
                TRPTPORT = t.SubMessageBody[7].Message,
                TRDIR = t.SubMessageBody[8].Message,
                TRTYPE = t.SubMessageBody[9].Message,
                TRLOCATION = t.SubMessageBody[10].Message,
                TRAUTOSTART = t.SubMessageBody[11].Message,
            }).ToList();
        }

        /// <summary>
        /// For example, two TJs encode as L[2]{DATAID, L[2]{TRJOBNAME, L[2]{L[12], L[12]}}}, where
        /// each L[12] holds TRLINK through TRAUTOSTART in the same order the constructor reads
        /// them.
        /// </summary>
        public override List<byte> Encoding()
        {
            if (this.MessageBody == null)
            {
                this.MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        SECSEx.ObjToMessage(DATAID),
                        new MessageBody
                        {
                            SubMessageBody = new List<MessageBody>
                            {
                                SECSEx.ObjToMessage(TRJOBNAME),
                                new MessageBody
                                {
                                    SubMessageBody = TJs.Select(t => new MessageBody
                                    {
                                        SubMessageBody = new List<MessageBody>
                                        {
                                            SECSEx.ObjToMessage(t.TRLINK),
                                            SECSEx.ObjToMessage(t.TRPORT),
                                            SECSEx.ObjToMessage(t.TROBJNAME),
                                            SECSEx.ObjToMessage(t.TROBJTYPE),
                                            SECSEx.ObjToMessage(t.TRROLE),
                                            SECSEx.ObjToMessage(t.TRRCP),
                                            SECSEx.ObjToMessage(t.TRPTNR),
                                            SECSEx.ObjToMessage(t.TRPTPORT),
                                            SECSEx.ObjToMessage(t.TRDIR),
                                            SECSEx.ObjToMessage(t.TRTYPE),
                                            SECSEx.ObjToMessage(t.TRLOCATION),
                                            SECSEx.ObjToMessage(t.TRAUTOSTART)
                                        }
                                    }).ToList(),
                                }
                            }
                        },
                    }
                };
            }
            return base.Encoding();
        }
    }

    /// <summary>
    /// Extends HR with TRRCP, which S4F19 reads from and writes to position 5 of each entry.
    /// </summary>
    public class TJ : HR
    {
        public string TRRCP { get; set; }
    }
}
