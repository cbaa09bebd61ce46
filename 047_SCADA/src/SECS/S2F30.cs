/*
 * Maps a list of six-field entries to and from ECN objects. Decoding reads each nested list by
 * position, from the body the base constructor parsed. Encoding rebuilds the nested lists from
 * ECNs only when no body exists. A decoded instance therefore re-encodes the body it received,
 * even if ECNs is edited afterwards.
 */
namespace SCADA.SECS
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public class S2F30 : BaseSxFx
    {
        public S2F30() : base()
        {
        }

        public S2F30(List<byte> bytes) : base(bytes)
        {
            // Each outer element must be a list of at least six items, in the order ECID, ECNAME,
            // ECMIN, ECMAX, ECDEF, UNITS. Extra items are ignored, and a shorter list cannot be
            // indexed.
            this.ECNs = this.MessageBody.SubMessageBody.Select(t =>
            {
                var s = new ECN();
                s.ECID = t.SubMessageBody[0].Message;
                s.ECNAME = t.SubMessageBody[1].Message;
                s.ECMIN = t.SubMessageBody[2].Message;
                s.ECMAX = t.SubMessageBody[3].Message;
                s.ECDEF = t.SubMessageBody[4].Message;
                s.UNITS = t.SubMessageBody[5].Message;
                return s;
            }).ToList();
        }

        /// <summary>
        /// Starts empty, so encoding a new instance with no entries yields an empty outer list.
        /// </summary>
        public List<ECN> ECNs { get; set; } = new List<ECN>();

        public override List<byte> Encoding()
        {
            if (this.MessageBody == null)
            {
                // Each ECN becomes a six-item list in the same order that decoding reads it. Each
                // field's runtime type picks its format code, so a null field cannot be encoded.
                // For example, two ECNs give an outer list of two six-item lists.
                this.MessageBody = new MessageBody()
                {
                    SubMessageBody = ECNs.Select(t => new MessageBody()
                    {
                        SubMessageBody = new List<MessageBody>()
                        {
                            new MessageBody()
                            {
                                FormatCode=SECSEx.TypeToFormatCode(t.ECID.GetType()),
                                Message=t.ECID
                            },
                            new MessageBody()
                            {
                                FormatCode=SECSEx.TypeToFormatCode(t.ECNAME.GetType()),
                                Message=t.ECNAME
                            },
                            new MessageBody()
                            {
                                FormatCode=SECSEx.TypeToFormatCode(t.ECMIN.GetType()),
                                Message=t.ECMIN
                            },
                            new MessageBody()
                            {
                                FormatCode=SECSEx.TypeToFormatCode(t.ECMAX.GetType()),
                                Message=t.ECMAX
                            },
                            new MessageBody()
                            {
                                FormatCode=SECSEx.TypeToFormatCode(t.ECDEF.GetType()),
                                Message=t.ECDEF
                            },
                            new MessageBody()
                            {
                                FormatCode=SECSEx.TypeToFormatCode(t.UNITS.GetType()),
                                Message=t.UNITS
                            },
                        }
                    }).ToList()
                };
            }
            return base.Encoding();
        }
    }

    public class ECN
    {
        public object ECID { get; set; }
        public string ECNAME { get; set; }
        public object ECMIN { get; set; }
        public object ECMAX { get; set; }
        public object ECDEF { get; set; }
        public string UNITS { get; set; }
    }
}
