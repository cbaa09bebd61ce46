/*
 * Holds the stream 14 attribute messages: GetAttr request and data, and SetAttr request. Each byte
 * constructor lets BaseSxFx parse the bytes into a MessageBody tree first, then reads the
 * top-level items by position into properties. Encoding builds the same tree from those properties
 * when no body exists yet, then hands off to the base encoder. AttrObject pairs an object id with
 * its AttrItem list, and SECSError carries the errors of a data reply.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SCADA.SECS.HSMS
{
    /// <summary>
    /// GetAttr Request (GAR)  (S14F1)
    /// </summary>
    [Description(" GetAttr Request (GAR)  (S14F1)")]
    public class S14F1 : BaseSxFx
    {
        /// <summary>
        /// Used for an outgoing request: set OBJSPEC, OBJTYPE and Attributes, then call Encoding.
        /// </summary>
        public S14F1()
        {
        }

        /// <summary>
        /// 获取对象属性
        /// </summary>
        /// <param name="bytes"></param>
        public S14F1(List<byte> bytes) : base(bytes)
        {
            // Items are read by position: 0 is OBJSPEC, cast to string, 1 is OBJTYPE, 2 the object
            // ids and 3 the attribute lists.
            OBJSPEC = (string)MessageBody.SubMessageBody[0].MessageToObject();
            OBJTYPE = MessageBody.SubMessageBody[1].MessageToObject();
            Attributes = MessageBody.SubMessageBody[2].SubMessageBody.Select(t =>
                new AttrObject()
                {
                    ObjId = t.MessageToObject()
                }).ToList();
            // Attribute lists are matched to objects by index, up to the shorter of the two lists.
            // Objects without a list keep Attrs null, and extra lists are ignored.
            for (int a = 0; a < Math.Min(Attributes.Count, MessageBody.SubMessageBody[3].SubMessageBody.Count); a++)
            {
                // Each attribute is a list of three items, ATTRID, ATTRDATA and ATTRRELN, taken
                // from each item's Message rather than from MessageToObject.
                Attributes[a].Attrs = MessageBody.SubMessageBody[3].SubMessageBody[a].SubMessageBody.Select(t => new AttrItem()
                {
                    ATTRID = t.SubMessageBody[0].Message,
                    ATTRDATA = t.SubMessageBody[1].Message,
                    ATTRRELN = t.SubMessageBody[2].Message,
                }).ToList();
            }
        }

        public override List<byte> Encoding()
        {
            // The tree is built only when there is no body, so a message parsed from bytes
            // re-encodes its received body and property changes are not included.
            if (MessageBody == null)
            {
                // The layout mirrors the parser. Every AttrObject needs a non-null Attrs, because
                // Select runs on it.
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        OBJSPEC.ObjToMessage(),
                        OBJTYPE.ObjToMessage(),
                        new MessageBody
                        {
                            SubMessageBody =
                            Attributes.Select(t => t.ObjId).Select(t => t.ObjToMessage()).ToList()
                        },
                        new MessageBody
                        {
                            SubMessageBody=
                            Attributes.Select(t => t.Attrs).Select(t => new MessageBody
                            {
                                SubMessageBody = t.Select(p => new MessageBody
                                {
                                    SubMessageBody = new List<MessageBody>
                                    {
                                        p.ATTRID.ObjToMessage(),
                                        p.ATTRDATA.ObjToMessage(),
                                        p.ATTRRELN.ObjToMessage()
                                    }
                                }).ToList()
                            }).ToList()
                        },
                    }
                };
            }
            return base.Encoding();
        }

        public string OBJSPEC { get; set; }
        public object OBJTYPE { get; set; }
        /// <summary>
        /// List order links each object id in item 2 to its attribute list in item 3.
        /// </summary>
        public List<AttrObject> Attributes { get; set; }
    }


    /// <summary>
    ///GetAttr Data (GAD) (S14F2) 
    /// </summary>
    [Description("GetAttr Data (GAD) (S14F2) ")]
    public class S14F2 : BaseSxFx
    {
        /// <summary>
        /// With these defaults, a reply that has no errors still encodes an empty error list.
        /// </summary>
        public byte OBJACK { get; set; } = 0;
        public List<SECSError> Errors { get; set; } = new List<SECSError>();

        public S14F2()
        {
        }

        /// <summary>
        /// Has no default, so it and each object's Attrs must be set before Encoding.
        /// </summary>
        public List<AttrObject> Objs { get; set; }

        public S14F2(List<byte> bytes) : base(bytes)
        {
            // Item 0 lists objects, each holding ObjId and a list of [ATTRID, ATTRDATA] pairs;
            // here the values come through MessageToObject.
            Objs = MessageBody.SubMessageBody[0].SubMessageBody.Select(t => new AttrObject()
            {
                ObjId = t.SubMessageBody[0].MessageToObject(),
                Attrs = t.SubMessageBody[1].SubMessageBody.Select(p => new AttrItem()
                {
                    ATTRID = p.SubMessageBody[0].MessageToObject(),
                    ATTRDATA = p.SubMessageBody[1].MessageToObject(),
                }).ToList()
            }).ToList();

            // Item 1 is [OBJACK, error list]; OBJACK is cast from the raw Message, and each error
            // is a [code, text] pair.
            OBJACK = (byte)MessageBody.SubMessageBody[1].SubMessageBody[0].Message;
            Errors = MessageBody.SubMessageBody[1].SubMessageBody[1].SubMessageBody.Select(t => new SECSError()
            {
                ErrorCode = (byte)t.SubMessageBody[0].MessageToObject(),
                ErrorText = (string)t.SubMessageBody[1].MessageToObject()
            }).ToList();
        }

        public override List<byte> Encoding()
        {
            // As in S14F1, the tree is built only when no body exists, with the same layout the
            // parser reads.
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>()
                    {
                        new MessageBody()
                        {
                            SubMessageBody = Objs.Select(t => new MessageBody()
                            {
                                SubMessageBody = new List<MessageBody>
                                {
                                    t.ObjId.ObjToMessage(),
                                    new MessageBody()
                                    {
                                        SubMessageBody = t.Attrs.Select(a => new MessageBody()
                                        {
                                            SubMessageBody = new List<MessageBody>()
                                            {
                                                a.ATTRID.ObjToMessage(),
                                                a.ATTRDATA.ObjToMessage(),
                                            }
                                        }).ToList()
                                    },
                                }
                            }).ToList()
                        },

                        new MessageBody()
                        {
                            SubMessageBody = new List<MessageBody>()
                            {
                                OBJACK.ObjToMessage(),
                                new MessageBody()
                                {
                                    SubMessageBody = Errors.Select(t => new MessageBody()
                                    {
                                        SubMessageBody = new List<MessageBody>
                                        {
                                            t.ErrorCode.ObjToMessage(),
                                            t.ErrorText.ObjToMessage()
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
    }


    /// <summary>
    /// Shared by S14F1, S14F2 and S14F3 to tie an object id to its attributes.
    /// </summary>
    public class AttrObject
    {
        public object ObjId { get; set; }
        public List<AttrItem> Attrs { get; set; }
    }

    public class AttrItem
    {
        public object ATTRID { get; set; }
        public object ATTRDATA { get; set; }
        /// <summary>
        /// S14F1 reads and encodes this; S14F2 and S14F3 leave it unset and omit it.
        /// </summary>
        public byte ATTRRELN { get; set; }
    }

    /// <summary>
    /// SetAttr Request (SAR)   (S14F3) 
    /// </summary>
    [Description("SetAttr Request (SAR)   (S14F3) ")]
    public class S14F3 : BaseSxFx
    {
        public S14F3()
        {
        }

        public S14F3(List<byte> bytes) : base(bytes)
        {
            // Uses the same positional layout as S14F1, except that each attribute is an [ATTRID,
            // ATTRDATA] pair.
            OBJSPEC = (string)MessageBody.SubMessageBody[0].MessageToObject();
            OBJTYPE = MessageBody.SubMessageBody[1].MessageToObject();
            Attributes = MessageBody.SubMessageBody[2].SubMessageBody.Select(t =>
                new AttrObject()
                {
                    ObjId = t.MessageToObject()
                }).ToList();
            // Lists are matched by index up to the shorter one; an object without a list keeps
            // Attrs null.
            for (int a = 0; a < Math.Min(Attributes.Count, MessageBody.SubMessageBody[3].SubMessageBody.Count); a++)
            {
                Attributes[a].Attrs =
                MessageBody.SubMessageBody[3].SubMessageBody[a].SubMessageBody.Select(t =>
                    new AttrItem()
                    {
                        ATTRID = t.SubMessageBody[0].Message,
                        ATTRDATA = t.SubMessageBody[1].Message
                    }).ToList();
            }
        }

        public string OBJSPEC { get; set; }
        public object OBJTYPE { get; set; }
        public List<AttrObject> Attributes { get; set; }

        public override List<byte> Encoding()
        {
            // The tree is built only when no body exists, and each attribute encodes as a two-item
            // list.
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        OBJSPEC.ObjToMessage(),
                        OBJTYPE.ObjToMessage(),
                        new MessageBody
                        {
                            SubMessageBody =
                            Attributes.Select(t => t.ObjId).Select(t => t.ObjToMessage()).ToList()
                        },
                        new MessageBody
                        {
                            SubMessageBody=
                            Attributes.Select(t => t.Attrs).Select(t => new MessageBody
                            {
                                SubMessageBody = t.Select(p => new MessageBody
                                {
                                    SubMessageBody = new List<MessageBody>
                                    {
                                        p.ATTRID.ObjToMessage(),
                                        p.ATTRDATA.ObjToMessage()
                                    }
                                }).ToList()
                            }).ToList()
                        },
                    }
                };
            }
            return base.Encoding();
        }
    }
}
