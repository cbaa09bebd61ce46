/*
 * General SxFx holder plus Stream 10 and Stream 14 message classes. SxFx carries any stream and
 * function code given as a string, for messages with no dedicated class. S10F3 carries a terminal
 * ID and a text. S14F1 and S14F3 request getting or setting attributes of objects, and S14F2
 * answers with object attributes, an acknowledge code and an error list. All use the pattern from
 * BaseSxFx. Parsing constructors read body items by fixed position. Encoding builds the SecsBody
 * tree only when MessageBody is null and then lets the base add length and header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    /// <summary>
    /// 类型不确定时可以用此类型盛装，可直接Format
    /// </summary>
    public class SxFx : BaseSxFx
    {
        /// <summary>
        /// The base constructor has already run with the type name "SxFx", which fails the pattern,
        /// so nothing was derived then.
        /// </summary>
        public SxFx(string sxfx)
        {
            // Sets stream, function and Header.SxFx from the argument; "S6F12" gives stream 6 and
            // function 12.
            base.SxFx = sxfx;
            // "SxFx" does not match the S<n>F<n> pattern, so the setter ignores it and the code
            // passed in stays in place.
            SxFx = this.GetType().Name;
            if (!string.IsNullOrEmpty(SxFx))
            {
                // Repeats the base reply check, now that the real function code is known. "S6F12"
                // is even and clears RequireReply; "S6F11" leaves it alone. An argument that fails
                // the pattern leaves SxFx null and skips this.
                if (FunctionCode % 2 == 0)
                {
                    Header.RequireReply = false;
                }
            }
        }
        /// <summary>
        /// The SxFx property stays unset here, because only the type name is tried; the body is
        /// kept as a generic SecsBody tree for Format.
        /// </summary>
        public SxFx(List<byte> bytes) : base(bytes)
        {
        }
    }

    #region Stream 10
    /// <summary>
    ///  (VTN) Terminal Display,
    ///        Single Host <--> Equipment (S10F3)
    /// </summary>
    [Description(" Terminal Display, Single (VTN)  (S10F3)")]
    public class S10F3 : BaseSxFx
    {
        public S10F3()
        {

        }

        public S10F3(List<byte> bytes) : base(bytes)
        {
            // The terminal ID is the first byte of binary item 0, so that item must decode to a
            // non-empty byte list.
            TID = ((List<byte>)MessageBody.SubMessageBody[0].Message).First();
            Text = MessageBody.SubMessageBody[1].Message;
        }

        public byte TID { set; get; }
        /// <summary>
        /// 最大长度为120个字符；格式: A120
        /// </summary>
        public object Text { set; get; } = "";

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // TID is wrapped as a one-byte binary item, and Text is converted according to its
                // own type.
                MessageBody = new SecsBody
                {
                    SubMessageBody = new List<SecsBody>
                    {
                        new SecsBody
                        {
                            FormatCode=SecsFormatCode.Bin,
                            Message=new List<byte>{TID}
                        },
                        SECSEx.ObjToMessage(Text)
                    }
                };
            }
            return base.Encoding();
        }
    }
    #endregion Stream 10
    #region Stream 14
    /// <summary>
    ///  GetAttr Request (GAR)
    ///        Single Host <--> Equipment (S14F01)
    /// </summary>
    [Description(" GetAttr Request (GAR)  (S14F1)")]
    public class S14F1 : BaseSxFx
    {
        public S14F1()
        {
        }

        public S14F1(List<byte> bytes) : base(bytes)
        {
            // Item 0 must decode to a string or the cast fails. Item 1 is kept as whatever object
            // it decodes to.
            OBJSPEC = (string)SECSEx.MessageToObject(MessageBody.SubMessageBody[0]);
            OBJTYPE = SECSEx.MessageToObject(MessageBody.SubMessageBody[1]);
            // Item 2 is the list of object IDs; each entry starts with Attrs unset.
            Attributes = MessageBody.SubMessageBody[2].SubMessageBody.Select(t => new AttrObject
            {
                OBJID = SECSEx.MessageToObject(t)
            }).ToList();
            // Item 3 holds one attribute list per object, matched by index. Extra entries on
            // either side are ignored. With 3 IDs and 2 attribute lists, the third object keeps
            // Attrs null.
            for (int i = 0; i < Math.Min(Attributes.Count, MessageBody.SubMessageBody[3].SubMessageBody.Count); i++)
            {
                // Each attribute is a triple of ID, data and relation, taken as raw Message values
                // instead of going through MessageToObject.
                Attributes[i].Attrs = MessageBody.SubMessageBody[3].SubMessageBody[i].SubMessageBody.Select(t => new AttrItem
                {
                    ATTRID = t.SubMessageBody[0].Message,
                    ATTRDATA = t.SubMessageBody[1].Message,
                    ATTRRELN = t.SubMessageBody[2].Message
                }).ToList();
            }
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // Attributes and every Attrs list must be non-null, since both are walked with
                // Select. Object IDs and attribute lists come out in the same order, so the index
                // pairing survives a round trip.
                MessageBody = new SecsBody
                {
                    SubMessageBody = new List<SecsBody>
                    {
                        SECSEx.ObjToMessage(OBJSPEC),
                        SECSEx.ObjToMessage(OBJTYPE),
                        new SecsBody
                        {
                            SubMessageBody=Attributes.Select(t=>SECSEx.ObjToMessage(t.OBJID)).ToList()
                        },
                        new SecsBody
                        {
                            SubMessageBody=Attributes.Select(t=>t.Attrs).Select(t=>new SecsBody
                            {
                                SubMessageBody=t.Select(p=>new SecsBody
                                {
                                    SubMessageBody=new List<SecsBody>
                                    {
                                        SECSEx.ObjToMessage(p.ATTRID),
                                        SECSEx.ObjToMessage(p.ATTRDATA),
                                        SECSEx.ObjToMessage(p.ATTRRELN)
                                    }
                                }).ToList()
                            }).ToList()
                        }
                    }
                };
            }
            return base.Encoding();
        }

        public string OBJSPEC { set; get; }
        public object OBJTYPE { set; get; }
        public List<AttrObject> Attributes { set; get; }
    }

    /// <summary>
    ///  GetAttr Data (GAD)
    ///        Single Equipment <--> Host (S14F2)
    /// </summary>
    [Description("GetAttr Data (GAD) (S14F2) ")]
    public class S14F2 : BaseSxFx
    {
        public S14F2()
        {

        }
        public S14F2(List<byte> bytes) : base(bytes)
        {
            // Item 0 lists one entry per object: the ID, then a list of (ATTRID, ATTRDATA) pairs.
            // Here both are decoded with MessageToObject.
            Objs = MessageBody.SubMessageBody[0].SubMessageBody.Select(t => new AttrObject
            {
                OBJID = SECSEx.MessageToObject(t.SubMessageBody[0]),
                Attrs = t.SubMessageBody[1].SubMessageBody.Select(p => new AttrItem
                {
                    ATTRID = SECSEx.MessageToObject(p.SubMessageBody[0]),
                    ATTRDATA = SECSEx.MessageToObject(p.SubMessageBody[1]),
                }).ToList()
            }).ToList();
            // OBJACK is a U1 item (as Encoding writes it) or a one-byte binary item.
            OBJACK = (byte)SECSEx.MessageToObject(MessageBody.SubMessageBody[1].SubMessageBody[0]);
            // Item 1's second element lists errors; each is a (code, text) pair whose code must
            // decode to a byte and text to a string.
            Errors = MessageBody.SubMessageBody[1].SubMessageBody[1].SubMessageBody.Select(t => new SECSError
            {
                ErrorCode = (byte)SECSEx.MessageToObject(t.SubMessageBody[0]),
                ErrorText = (string)SECSEx.MessageToObject(t.SubMessageBody[1])
            }).ToList();
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // Objs has no default, so it must be assigned before encoding. Errors defaults to
                // an empty list and then encodes as an empty error list.
                MessageBody = new SecsBody
                {
                    SubMessageBody = new List<SecsBody>
                    {
                        new SecsBody
                        {
                           // One list per object, holding its ID followed by its attribute pairs.
                           // ATTRRELN is not written in this reply.
                           SubMessageBody=Objs.Select(t=>new SecsBody
                           {
                               SubMessageBody=new List<SecsBody>
                               {
                                   SECSEx.ObjToMessage(t.OBJID),
                                   new SecsBody
                                   {
                                       SubMessageBody=t.Attrs.Select(a=>new SecsBody
                                       {
                                           SubMessageBody=new List<SecsBody>
                                           {
                                               SECSEx.ObjToMessage(a.ATTRID),
                                               SECSEx.ObjToMessage(a.ATTRDATA),
                                           }
                                       }).ToList()
                                   }
                               }
                           }).ToList()
                        },
                        new SecsBody
                        {
                            SubMessageBody=new List<SecsBody>
                            {
                               SECSEx.ObjToMessage(OBJACK),
                               new SecsBody
                               {
                                   SubMessageBody=Errors.Select(t=>new SecsBody
                                   {
                                       SubMessageBody=new List<SecsBody>
                                       {
                                           SECSEx.ObjToMessage(t.ErrorCode),
                                           SECSEx.ObjToMessage(t.ErrorText)
                                       }
                                   }).ToList()
                               }
                            }
                        }
                    }
                };
            }
            return base.Encoding();
        }

        public List<AttrObject> Objs { set; get; }
        public byte OBJACK { set; get; }
        public List<SECSError> Errors { set; get; } = new List<SECSError>();
    }

    /// <summary>
    /// Shared by S14F1, S14F2 and S14F3 to pair an object ID with its attribute list. Attrs stays
    /// null for objects parsed without a matching attribute list.
    /// </summary>
    public class AttrObject
    {
        public object OBJID { set; get; }
        public List<AttrItem> Attrs { set; get; }
    }

    /// <summary>
    /// One attribute entry. ATTRRELN is read and written only by S14F1; S14F2 and S14F3 ignore it.
    /// </summary>
    public class AttrItem
    {
        public object ATTRID { set; get; }
        public object ATTRDATA { set; get; }
        public byte ATTRRELN { set; get; }
    }

    /// <summary>
    ///  SetAttr Request (SAR)
    ///        Single Host <--> Equipment (S14F3)
    /// </summary>
    [Description("SetAttr Request (SAR)   (S14F3) ")]
    public class S14F3 : BaseSxFx
    {
        public S14F3()
        {
        }

        public S14F3(List<byte> bytes) : base(bytes)
        {
            // Same layout as S14F1: item 0 is a string spec, item 1 the object type, item 2 the
            // IDs.
            OBJSPEC = (string)SECSEx.MessageToObject(MessageBody.SubMessageBody[0]);
            OBJTYPE = SECSEx.MessageToObject(MessageBody.SubMessageBody[1]);
            Attributes = MessageBody.SubMessageBody[2].SubMessageBody.Select(t => new AttrObject
            {
                OBJID = SECSEx.MessageToObject(t)
            }).ToList();
            // Pairs each object with the attribute list at the same index and stops at the shorter
            // of the two lists.
            for (int i = 0; i < Math.Min(Attributes.Count, MessageBody.SubMessageBody[3].SubMessageBody.Count); i++)
            {
                // Set requests carry (ATTRID, ATTRDATA) pairs only, so ATTRRELN keeps its default
                // of 0.
                Attributes[i].Attrs = MessageBody.SubMessageBody[3].SubMessageBody[i].SubMessageBody.Select(t => new AttrItem
                {
                    ATTRID = t.SubMessageBody[0].Message,
                    ATTRDATA = t.SubMessageBody[1].Message
                }).ToList();
            }
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // Mirrors S14F1's layout but writes two-element attribute pairs. Attributes and
                // each Attrs must be non-null.
                MessageBody = new SecsBody
                {
                    SubMessageBody = new List<SecsBody>
                    {
                        SECSEx.ObjToMessage(OBJSPEC),
                        SECSEx.ObjToMessage(OBJTYPE),
                        new SecsBody
                        {
                            SubMessageBody=Attributes.Select(t=>SECSEx.ObjToMessage(t.OBJID)).ToList()
                        },
                        new SecsBody
                        {
                            SubMessageBody=Attributes.Select(t=>t.Attrs).Select(t=>new SecsBody
                            {
                                SubMessageBody=t.Select(p=>new SecsBody
                                {
                                    SubMessageBody=new List<SecsBody>
                                    {
                                        SECSEx.ObjToMessage(p.ATTRID),
                                        SECSEx.ObjToMessage(p.ATTRDATA)
                                    }
                                }).ToList()
                            }).ToList()
                        }
                    }
                };
            }
            return base.Encoding();
        }

        public string OBJSPEC { set; get; }
        public object OBJTYPE { set; get; }
        public List<AttrObject> Attributes { set; get; }
    }
    #endregion Stream 14
}
