/*
 * Message classes for stream 2 map typed properties onto a tree of MessageBody nodes. A node is
 * either a list (SubMessageBody) or a single item (FormatCode plus Message). The byte constructor
 * hands the raw bytes to BaseSxFx, then reads each field from the parsed tree by its fixed child
 * position. Encoding builds the tree from the properties only while MessageBody is still null,
 * then defers to the base encoder. Some classes reuse another's layout through inheritance: S2F50
 * from S2F42, and S2F7 and S2F9 from S2F5.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SCADA.SECS
{
    /// <summary>
    /// The body is a two-item list: the HCACK byte, then a list holding one two-item list (CPNAME,
    /// CPACK) per HCA entry.
    /// </summary>
    public class S2F42 : BaseSxFx
    {
        public byte HCACK { get; set; }

        public List<HCA> HCAs { get; set; } = new List<HCA>();

        public S2F42()
        {

        }

        public S2F42(List<byte> bytes) : base(bytes)
        {
            // The acknowledge code is the first element of the first child's payload; any further
            // elements are ignored.
            HCACK = MessageBody.SubMessageBody[0].Message[0];
            // Each child of the second item becomes one HCA. CPNAME keeps the payload object as it
            // arrived, while CPACK takes only its first element.
            HCAs = MessageBody.SubMessageBody[1].SubMessageBody.Select(t => new HCA()
            {
                CPNAME = t.SubMessageBody[0].Message,
                CPACK = t.SubMessageBody[1].Message[0]
            }).ToList();
        }

        public override List<byte> Encoding()
        {
            // The tree is built only when none exists yet. A message created by the byte
            // constructor therefore re-encodes its parsed body, and property changes made after
            // parsing or after the first Encoding call do not reach the output.
            if (MessageBody == null)
            {
                // CPNAME gets its format code from its runtime type, so every CPNAME must be
                // non-null here. CPACK is always written as a one-byte Bin item.
                MessageBody = new MessageBody()
                {
                    SubMessageBody = new List<MessageBody>()
                    {
                        new MessageBody(){ FormatCode = SECSFormatCode.Bin, Message = new List<byte>{this.HCACK }},
                        new MessageBody(){ SubMessageBody = this.HCAs.Select(t =>
                            new MessageBody()
                            {
                                SubMessageBody = new List<MessageBody>()
                                {
                                    new MessageBody(){ FormatCode = SECSEx.TypeToFormatCode(t.CPNAME.GetType()), Message = t.CPNAME },
                                    new MessageBody(){ FormatCode = SECSFormatCode.Bin, Message = new List<byte>{t.CPACK }},
                                }
                            }).ToList() }
                    }
                };
            }
            return base.Encoding();
        }
    }

    /// <summary>
    /// One acknowledged parameter: a name whose wire type follows its runtime type, and its
    /// one-byte ack code.
    /// </summary>
    public class HCA
    {
        public object CPNAME { get; set; }
        public byte CPACK { get; set; }
    }

    /// <summary>
    /// The body is a list of entries, each a two-item list: STRID, then a list of FCNID items.
    /// </summary>
    public class S2F43 : BaseSxFx
    {
        public List<RSSF> RSSFs { get; set; } = new List<RSSF>();

        public S2F43()
        {

        }

        public S2F43(List<byte> bytes) : base(bytes)
        {
            // Every top-level child is read as one RSSF, and each FCNID item's payload is cast to
            // byte.
            RSSFs = MessageBody.SubMessageBody.Select(t => new RSSF()
            {
                STRID = t.SubMessageBody[0].Message,
                FCNIDs = t.SubMessageBody[1].SubMessageBody.Select(p=>(byte)p.Message).ToList()
            }).ToList();
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // STRID and each FCNID are declared byte, so their format codes are looked up from
                // the byte type. FCNIDs has no initializer and must be assigned for every entry
                // before encoding.
                MessageBody = new MessageBody()
                {
                    SubMessageBody = this.RSSFs.Select(t => new MessageBody()
                    {
                        SubMessageBody = new List<MessageBody>()
                        {
                            new MessageBody(){ FormatCode = SECSEx.TypeToFormatCode(t.STRID.GetType()), Message = t.STRID },
                            new MessageBody(){ SubMessageBody = t.FCNIDs.Select(p=>new MessageBody(){ FormatCode = SECSEx.TypeToFormatCode(p.GetType()), Message = p}).ToList()},
                        }
                    }).ToList()
                };
            }
            return base.Encoding();
        }
    }

    public class RSSF
    {
        public byte STRID { get; set; }
        public List<byte> FCNIDs { get; set; }
    }

    /// <summary>
    /// The body is a two-item list: RSPACK as a one-byte Bin item, then a list of three-item
    /// entries (STRID, STRACK, list of FCNIDs).
    /// </summary>
    public class S2F44 : BaseSxFx
    {
        public byte RSPACK { get; set; }
        /// <summary>
        /// Unlike HCAs and RSSFs, this list starts null, so assign it before calling Encoding on a
        /// message built with the empty constructor.
        /// </summary>
        public List<RSA> RSAs { get; set; }

        public S2F44()
        {

        }

        public S2F44(List<byte> bytes) : base(bytes)
        {
            RSPACK = MessageBody.SubMessageBody[0].Message[0];
            // Each entry is read by position: STRID first, STRACK second, and the FCNID list
            // third, with each FCNID payload cast to byte.
            RSAs = MessageBody.SubMessageBody[1].SubMessageBody.Select(t => new RSA()
            {
                STRID = t.SubMessageBody[0].Message,
                STRACK = t.SubMessageBody[1].Message,
                FCNIDs = t.SubMessageBody[2].SubMessageBody.Select(p=>(byte)p.Message).ToList()
            }).ToList();
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // RSPACK is always written as Bin. STRID and STRACK are declared byte, so their
                // format codes come from the byte type rather than a fixed Bin code.
                MessageBody = new MessageBody()
                {
                    SubMessageBody = new List<MessageBody>()
                    {
                        new MessageBody(){ FormatCode = SECSFormatCode.Bin, Message = new List<byte>{this.RSPACK }},
                        new MessageBody(){ SubMessageBody = this.RSAs.Select(t =>
                            new MessageBody()
                            {
                                SubMessageBody = new List<MessageBody>()
                                {
                                    new MessageBody(){ FormatCode = SECSEx.TypeToFormatCode(t.STRID.GetType()), Message = t.STRID  },
                                    new MessageBody(){ FormatCode = SECSEx.TypeToFormatCode(t.STRACK.GetType()), Message = t.STRACK  },
                                    new MessageBody(){ SubMessageBody = t.FCNIDs.Select(p=>new MessageBody(){ FormatCode = SECSEx.TypeToFormatCode(p.GetType()), Message = p}).ToList()},
                                }
                            }).ToList() }
                    }
                };
            }
            return base.Encoding();
        }
    }

    public class RSA
    {
        public byte STRID { get; set; }
        public byte STRACK { get; set; }
        public List<byte> FCNIDs { get; set; }
    }

    /// <summary>
    /// The body is a four-item list: DATAID, OBJSPEC, RCMD, then a list of CPNAME/CPVAL pairs.
    /// </summary>
    public class S2F49 : BaseSxFx
    {
        public object DATAID { get; set; }

        public string OBJSPEC { get; set; }

        public string RCMD { get; set; }

        public List<Parameter> Parameters { get; set; } = new List<Parameter>();

        public S2F49()
        {

        }

        public S2F49(List<byte> bytes) : base(bytes)
        {
            // DATAID stays an object, so whatever payload type arrived is kept. OBJSPEC and RCMD
            // take their payloads as strings.
            DATAID = MessageBody.SubMessageBody[0].Message;
            OBJSPEC = MessageBody.SubMessageBody[1].Message;
            RCMD = MessageBody.SubMessageBody[2].Message;
            Parameters = MessageBody.SubMessageBody[3].SubMessageBody.Select(t => new Parameter()
            {
                CPNAME = t.SubMessageBody[0].Message,
                CPVAL = t.SubMessageBody[1].Message
            }).ToList();
        }

        public override List<byte> Encoding()
        {
            // Each single item here, including every parameter name and value, gets its format
            // code from its runtime type. DATAID, OBJSPEC, RCMD and each CPNAME and CPVAL must
            // therefore be non-null when the tree is built.
            if (MessageBody == null)
            {
                MessageBody = new MessageBody()
                {
                    SubMessageBody = new List<MessageBody>()
                    {
                        new MessageBody(){ FormatCode = SECSEx.TypeToFormatCode(DATAID.GetType()), Message = DATAID },
                        new MessageBody(){ FormatCode = SECSEx.TypeToFormatCode(OBJSPEC.GetType()), Message = OBJSPEC },
                        new MessageBody(){ FormatCode =SECSEx.TypeToFormatCode(RCMD.GetType()), Message = RCMD  },
                        new MessageBody(){ SubMessageBody = this.Parameters.Select(t =>
                            new MessageBody()
                            {
                                SubMessageBody = new List<MessageBody>()
                                {
                                    new MessageBody(){ FormatCode = SECSEx.TypeToFormatCode(t.CPNAME.GetType()), Message = t.CPNAME  },
                                    new MessageBody(){ FormatCode = SECSEx.TypeToFormatCode(t.CPVAL.GetType()), Message = t.CPVAL  },
                                }
                            }).ToList()}
                    }
                };
            }
            return base.Encoding();
        }
    }

    /// <summary>
    /// The body is one String item holding SPID, with no list around it.
    /// </summary>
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
            if (MessageBody == null)
            {
                MessageBody = new MessageBody()
                {
                    FormatCode = SECSFormatCode.String,
                    Message = this.SPID
                };
            }
            var res = base.Encoding();
            return res;
        }
    }

    /// <summary>
    /// Same body, parsing and encoding as S2F42; only the message class differs.
    /// </summary>
    public class S2F50 : S2F42
    {
        public S2F50()
        {
        }

        public S2F50(List<byte> bytes) : base(bytes)
        {
        }
    }

    /// <summary>
    /// The body is one Bin item whose payload is the SPD bytes taken whole.
    /// </summary>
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
                MessageBody = new MessageBody()
                {
                    FormatCode = SECSFormatCode.Bin,
                    Message = this.SPD
                };
            }
            var res = base.Encoding();
            return res;
        }
    }

    public class S2F7 : S2F5
    {
        public S2F7()
        {
        }

        public S2F7(List<byte> bytes) : base(bytes)
        {
        }
    }

    /// <summary>
    /// The body is one Bin item of a single byte. Decoding keeps only the first element of the
    /// payload.
    /// </summary>
    public class S2F8 : BaseSxFx
    {
        public byte CSAACK { get; set; }
        public S2F8()
        {
        }

        public S2F8(List<byte> bytes) : base(bytes)
        {
            CSAACK = MessageBody.Message[0];
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody()
                {
                    FormatCode = SECSFormatCode.Bin,
                    Message = new List<byte>(){ this.CSAACK },
                };
            }
            var res = base.Encoding();
            return res;
        }
    }


    public class S2F9 : S2F5
    {
        public S2F9()
        {
        }

        public S2F9(List<byte> bytes) : base(bytes)
        {
        }
    }
}
