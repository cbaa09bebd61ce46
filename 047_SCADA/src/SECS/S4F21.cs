/*
 * Message classes for S4 exchanges, each converting between typed properties and a nested
 * MessageBody tree of items and sub-lists. Decoding goes through the bytes constructor: the base
 * constructor runs first, then each class reads items by fixed index from
 * MessageBody.SubMessageBody into its properties. Encoding goes the other way, building the tree
 * from the properties only while MessageBody is still null and then handing off to base.Encoding
 * for the byte output. Several classes add nothing of their own, either inheriting a whole layout
 * from another message class or keeping only the base behaviour.
 */
using SCADA.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace SCADA.SECS
{
    /// <summary>
    /// Carries a job identifier held as a byte list, a command name and a list of name/value
    /// parameters, laid out as a three-item body whose third item is a list of two-item pairs.
    /// </summary>
    public class S4F21 : BaseSxFx
    {
        /// <summary>
        /// CIM will send the identifier of the Material (R) to be operated on and
        /// Command to the EQUIPMENT.
        /// </summary>
        /// TRJOBID
        public List<byte> TRJOBID { get; set; }
        public string TRCMDNAME { get; set; }
        /// <summary>
        /// [CPNAME, CPVAL]
        /// CPNAME – Parameter Name
        /// CPVAL – Parameter Value
        /// </summary>
        public List<Parameter> Parameters { get; set; }
        /// <summary>
        /// Leaves every property null, so TRJOBID, TRCMDNAME and Parameters must be set before
        /// Encoding; with Parameters null, the LINQ Select in Encoding throws
        /// ArgumentNullException.
        /// </summary>
        public S4F21() { }
        /// <summary>
        /// Relies on the base constructor having already filled MessageBody from the bytes; items
        /// are read by position, so a body with fewer than three items makes the index lookups
        /// fail.
        /// </summary>
        public S4F21(List<byte> bytes) : base(bytes)
        {
            TRJOBID = MessageBody.SubMessageBody[0].Message;
            TRCMDNAME = MessageBody.SubMessageBody[1].Message;
            // Each pair's first and second sub-items become CPNAME and CPVAL in list order, so a
            // third item holding [[A, 1], [B, 2]] yields two Parameter objects, A then B.
            Parameters = MessageBody.SubMessageBody[2].SubMessageBody.Select(t => new Parameter
            {
                CPNAME = t.SubMessageBody[0],
                CPVAL = t.SubMessageBody[1]
            }).ToList();
        }
        /// <summary>
        /// Builds the body only on first use: an instance created from bytes already has
        /// MessageBody, so re-encoding returns the received layout and later edits to the
        /// properties are ignored unless MessageBody is set back to null.
        /// </summary>
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // Item order here must mirror the indexes read in the bytes constructor (0 job id,
                // 1 command name, 2 parameter list), or an encoded message would not decode back
                // into the same properties.
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody> 
                    {
                        TRJOBID.ObjToMessage(),
                        TRCMDNAME.ObjToMessage(),
                        //parameters[parmaeter list]
                        new MessageBody
                        {
                            SubMessageBody = Parameters.Select(t => new MessageBody
                            {
                                SubMessageBody = new List<MessageBody> 
                                {
                                    t.CPNAME.ObjToMessage(),
                                    t.CPVAL.ObjToMessage()
                                }
                            }).ToList()
                        }
                    }
                };
            }
            // Turning the tree into bytes is left to the base class.
            return base.Encoding();
        }
    }
    /// <summary>
    /// Response Message
    /// </summary>
    public class S4F22 : BaseSxFx
    {
        public bool TRACK { get; set; }
        /// <summary>
        /// Starts as an empty list so a reply built with only TRACK set can still be encoded
        /// without a null source in Select.
        /// </summary>
        public List<Error> ERRs { get; set; } = new List<Error>();

        public S4F22() { }
        /// <summary>
        /// Expects a two-item body: item 0 the acknowledge flag and item 1 a list whose entries are
        /// each an [ERRCODE, ERRTEXT] pair.
        /// </summary>
        public S4F22(List<byte> bytes) : base(bytes)
        {
            TRACK = MessageBody.SubMessageBody[0].Message;
            ERRs = MessageBody.SubMessageBody[1].SubMessageBody.Select(t => new Error
            {
                ERRCODE = t.SubMessageBody[0].Message,
                ERRTEXT = t.SubMessageBody[1].Message
            }).ToList();
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // An empty ERRs encodes as an empty error list.
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody> 
                    {
                        TRACK.ObjToMessage(),
                        new MessageBody
                        {
                            SubMessageBody = ERRs.Select(t => new MessageBody
                            {
                                SubMessageBody = new List<MessageBody> 
                                {
                                    t.ERRCODE.ObjToMessage(),
                                    t.ERRTEXT.ObjToMessage()
                                }
                            }).ToList()
                        }
                    }
                };
            }
            return base.Encoding();
        }
    }
    /// <summary>
    /// Pairs job identity fields with an acknowledge block: three leading items, then a fourth item
    /// that is itself a two-item list of TRACK and the error pairs.
    /// </summary>
    public class S4F23 : BaseSxFx
    {
        public List<byte> TRJOBID { get; set; }
        public string TRJOBNAME { get; set; }
        public byte TRJOBMS { get; set; }
        public bool TRACK { get; set; }
        /// <summary>
        /// Defaults to an empty list for the same reason as ERRs in S4F22, so encoding with no
        /// errors gives an empty error list.
        /// </summary>
        public List<Error> ERRs { get; set; } = new List<Error>();
        public S4F23() { }
        /// <summary>
        /// TRACK is read from SubMessageBody[3].SubMessageBody[0] and the error pairs from
        /// SubMessageBody[3].SubMessageBody[1], so a flat body with no nested list at position 3
        /// cannot be read.
        /// </summary>
        public S4F23(List<byte> bytes) : base(bytes)
        {
            TRJOBID = MessageBody.SubMessageBody[0].Message;
            TRJOBNAME = MessageBody.SubMessageBody[1].Message;
            TRJOBMS = MessageBody.SubMessageBody[2].Message;
            TRACK = MessageBody.SubMessageBody[3].SubMessageBody[0].Message;
            ERRs = MessageBody.SubMessageBody[3].SubMessageBody[1].SubMessageBody.Select(t => new Error
            {
                ERRCODE = t.SubMessageBody[0].Message,
                ERRTEXT = t.SubMessageBody[1].Message
            }).ToList();
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // Wraps TRACK and the error list in their own nested MessageBody so the encoded
                // shape matches the nested reads in the bytes constructor.
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody> 
                    {
                        TRJOBID.ObjToMessage(),
                        TRJOBNAME.ObjToMessage(),
                        TRJOBMS.ObjToMessage(),
                        new MessageBody
                        {
                            SubMessageBody = new List<MessageBody> 
                            {
                                TRACK.ObjToMessage(),
                                new MessageBody
                                {
                                    SubMessageBody = ERRs.Select(t => new MessageBody
                                    {
                                        SubMessageBody = new List<MessageBody> 
                                        {
                                            t.ERRCODE.ObjToMessage(),
                                            t.ERRTEXT.ObjToMessage()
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
    /// Adds no fields; parsing and encoding are left entirely to the base class.
    /// </summary>
    public class S4F24 : BaseSxFx
    {
        public S4F24() { }

        public S4F24(List<byte> bytes) : base(bytes) { }
    }
    /// <summary>
    /// Takes its whole property set and body layout from S2F39, so a change there changes this
    /// message too.
    /// </summary>
    public class S4F25 : S2F39
    {
        public S4F25() { }

        public S4F25(List<byte> bytes) : base(bytes) { }
    }
    /// <summary>
    /// Takes its whole property set and body layout from S2F2, so a change there changes this
    /// message too.
    /// </summary>
    public class S4F26 : S2F2
    {
        public S4F26() { }

        public S4F26(List<byte> bytes) : base(bytes) { }
    }
    /// <summary>
    /// Describes equipment by a name followed by a list of device records, each record an
    /// eleven-item list mapped onto one HR.
    /// </summary>
    public class S4F27 : BaseSxFx
    {
        /// <summary>
        /// The name is declared in Section “3.3.1. Configure the Equipment name”
        /// </summary>
        /// EQNAME
        public string EQNAME { get; set; }
        /// <summary>
        /// TRLINK - Physical Port No
        /// TRPORT - Port No
        /// TROBJNAME - External name of TR device.
        /// TROBJTYPE - Object type name of TR device similar to EAP’s file name.
        /// TRROLE - Specify the Loader (TR) device’s role
        /// Host controllable(3)
        ///     TRPTNR - Port that can pair with TR device. Name is declared in SECTION “3.3.4. Configure the Port name”
        ///     TRPTPORT - Port No of the port that we can paired.
        /// TRDIR - Device’s transfer direction
        /// TRTYPE - Type of TR device
        /// In-Line Loader(2)
        ///     TRLOCATION - Must be 0
        ///     TRAUTOSTART - Host will send the lot by itself
        /// </summary>
        public List<HR> HRs { get; set; }
        /// <summary>
        /// HRs is left null here, so Encoding on an instance built this way throws
        /// ArgumentNullException from Select unless HRs is assigned first.
        /// </summary>
        public S4F27() { }

        public S4F27(List<byte> bytes) : base(bytes)
        {
            EQNAME = MessageBody.SubMessageBody[0].Message;
            // Positions are fixed: the fifth sub-item (index 4) lands in TRROLE and the last
            // (index 10) in TRAUTOSTART; a record with fewer than eleven sub-items fails at the
            // first missing index.
            HRs = MessageBody.SubMessageBody[1].SubMessageBody.Select(t => new HR
            {
                TRLINK = t.SubMessageBody[0].Message,
                TRPORT = t.SubMessageBody[1].Message,
                TROBJNAME = t.SubMessageBody[2].Message,
                TROBJTYPE = t.SubMessageBody[3].Message,
                TRROLE = t.SubMessageBody[4].Message,
                TRPTNR = t.SubMessageBody[5].Message,
                TRPTPORT = t.SubMessageBody[6].Message,
                TRDIR = t.SubMessageBody[7].Message,
                TRTYPE = t.SubMessageBody[8].Message,
                TRLOCATION = t.SubMessageBody[9].Message,
                TRAUTOSTART = t.SubMessageBody[10].Message,
            }).ToList();
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // Writes the HR fields in the same order, 0 to 10, that the bytes constructor
                // reads, so adding or reordering a field has to be done in both places.
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody> 
                    {
                        EQNAME.ObjToMessage(),
                        new MessageBody
                        {
                            SubMessageBody = HRs.Select(t => new MessageBody
                            {
                                SubMessageBody = new List<MessageBody> 
                                {
                                    t.TRLINK.ObjToMessage(),
                                    t.TRPORT.ObjToMessage(),
                                    t.TROBJNAME.ObjToMessage(),
                                    t.TROBJTYPE.ObjToMessage(),
                                    t.TRROLE.ObjToMessage(),
                                    t.TRPTNR.ObjToMessage(),
                                    t.TRPTPORT.ObjToMessage(),
                                    t.TRDIR.ObjToMessage(),
                                    t.TRTYPE.ObjToMessage(),
                                    t.TRLOCATION.ObjToMessage(),
                                    t.TRAUTOSTART.ObjToMessage()
                                }
                            }).ToList()
                        }
                    }
                };
            }
            return base.Encoding();
        }
    }
    /// <summary>
    /// One device record of S4F27; the members typed object are handed to ObjToMessage as they are,
    /// so their encoded form follows whatever runtime value they hold.
    /// </summary>
    public class HR
    {
        public object TRLINK { get; set; }
        public object TRPORT { get; set; }

        public string TROBJNAME { get; set; }

        public object TROBJTYPE { get; set; }

        public byte TRROLE { get; set; }

        public string TRPTNR { get; set; }

        public object TRPTPORT { get; set; }

        public byte TRDIR { get; set; }

        public byte TRTYPE { get; set; }

        public object TRLOCATION { get; set; }

        public bool TRAUTOSTART { get; set; }
    }
    public class S4F28 : BaseSxFx
    {
        public S4F28() { }

        public S4F28(List<byte> bytes) : base(bytes) { }
    }
    /// <summary>
    /// Addresses a command to a TRLINK and MCINDEX pair: four items, the last a list of [CPNAME,
    /// CPVAL] pairs.
    /// </summary>
    public class S4F29 : BaseSxFx
    {
        /// <summary>
        ///Transfer link is used at MMP200 System.
        /// </summary>
        /// TRLINK
        public object TRLINK { get; set; }
        /// <summary>
        /// TR Unit is defined by Material Move Control Driver. 
        /// </summary>
        /// MCINDEX
        public object MCINDEX { get; set; }
        /// <summary>
        /// Command name to handoff a material
        /// </summary>
        public string HOCMDNAME { get; set; }
        /// <summary>
        /// 필요에 딸 string 형식에 object 형식으로 넘어올수있음
        /// </summary>
        public List<Parameter> Parameters { get; set; }
        /// <summary>
        /// Parameters stays null here, so it must be assigned before Encoding or Select throws
        /// ArgumentNullException.
        /// </summary>
        public S4F29() { }
        public S4F29(List<byte> bytes) : base(bytes)
        {
            TRLINK = MessageBody.SubMessageBody[0].Message;
            MCINDEX = MessageBody.SubMessageBody[1].Message;
            HOCMDNAME = MessageBody.SubMessageBody[2].Message;
            // Each parameter pair contributes its two sub-items' Message values, in order, as
            // CPNAME and CPVAL.
            Parameters = MessageBody.SubMessageBody[3].SubMessageBody
                .Select(t => new Parameter
                {
                    CPNAME = t.SubMessageBody[0].Message,
                    CPVAL = t.SubMessageBody[1].Message
                })
                .ToList();
        }
        /// <summary>
        /// Builds the four-item tree in the order the constructor reads it, and only when
        /// MessageBody is null, so a decoded instance re-encodes what it received.
        /// </summary>
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        TRLINK.ObjToMessage(),
                        MCINDEX.ObjToMessage(),
                        HOCMDNAME.ObjToMessage(),
                        new MessageBody
                        {
                            SubMessageBody = Parameters.Select(t => new MessageBody
                            {
                                SubMessageBody = new List<MessageBody> 
                                {
                                    t.CPNAME.ObjToMessage(),
                                    t.CPVAL.ObjToMessage()
                                }
                            }).ToList()
                        }
                    }
                };
            }
            return base.Encoding();
        }
    }
    /// <summary>
    /// Takes its whole property set and body layout from S4F1.
    /// </summary>
    public class S4F3 : S4F1
    {
        public S4F3() { }

        public S4F3(List<byte> bytes) : base(bytes) { }
    }
    /// <summary>
    /// Adds no fields; parsing and encoding are left entirely to the base class.
    /// </summary>
    public class S4F30 : BaseSxFx
    {
        public S4F30() { }
        public S4F30(List<byte> bytes) : base(bytes) { }
    }
    /// <summary>
    /// Items 0 and 1 are TRLINK and MCINDEX, and item 2 is a nested [HOACK, error list] block
    /// gathered into an HCC.
    /// </summary>
    [Description("Handoff Command Complete (HCC)")]
    public class S4F31 : BaseSxFx
    {
        /// <summary>
        /// Transfer link is used at MMP200 System.
        /// </summary>
        /// TRLINK
        public object TRLINK { get; set; }
        /// <summary>
        /// TR Unit is defined by Material Move Control Driver. 
        /// </summary>
        /// MCINDEX
        public object MCINDEX { get; set; }
        public HCC HCC { get; set; }
        /// <summary>
        /// HCC stays null, so it must be assigned, with its ERRORs list, before Encoding; a null
        /// HCC fails at HCC.HOACK with NullReferenceException.
        /// </summary>
        public S4F31() { }
        public S4F31(List<byte> bytes) : base(bytes)
        {
            TRLINK = MessageBody.SubMessageBody[0].Message;
            MCINDEX = MessageBody.SubMessageBody[1].Message;
            // The local named HCC hides the property inside this constructor, which is why the
            // assignment below goes through this.
            HCC HCC = new HCC
            {
                HOACK = MessageBody.SubMessageBody[2].SubMessageBody[0].Message,
                ERRORs = MessageBody.SubMessageBody[2].SubMessageBody[1].SubMessageBody.Select(t => new Error
                {
                    ERRCODE = t.SubMessageBody[0].Message,
                    ERRTEXT = t.SubMessageBody[1].Message
                }).ToList()
            };
            this.HCC = HCC;
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        TRLINK.ObjToMessage(),
                        MCINDEX.ObjToMessage(),
                        new MessageBody
                        {
                            SubMessageBody = new List<MessageBody>
                            {
                                HCC.HOACK.ObjToMessage(),
                                new MessageBody
                                {
                                    SubMessageBody = HCC.ERRORs.Select(t => new MessageBody
                                    {
                                        SubMessageBody = new List<MessageBody>
                                        {
                                            t.ERRCODE.ObjToMessage(),
                                            t.ERRTEXT.ObjToMessage()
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
    /// Acknowledge block shared by S4F31 and S4F33; unlike ERRs in S4F22, ERRORs has no initial
    /// list, so an HCC built by hand needs one before its owner is encoded.
    /// </summary>
    public class HCC
    {
        public bool HOACK { get; set; }
        public List<Error> ERRORs { get; set; }
    }
    /// <summary>
    /// Kept as a message type with only the base parsing and encoding.
    /// </summary>
    [Description("Not Used")]
    public class S4F32 : BaseSxFx
    {
        public S4F32() { }

        public S4F32(List<byte> bytes) : base(bytes) { }
    }
    /// <summary>
    /// Same acknowledge block as S4F31 but without MCINDEX, so the HCC block sits at item 1 instead
    /// of item 2.
    /// </summary>
    [Description("Handoff Verified (HV)")]
    public class S4F33 : BaseSxFx
    {
        /// <summary>
        /// Transfer link is used at MMP200 System.
        /// </summary>
        /// TRLINK
        public object TRLINK { get; set; }
        public HCC HCC { get; set; }
        public S4F33() { }
        /// <summary>
        /// Reads HOACK from SubMessageBody[1].SubMessageBody[0]; a body laid out like S4F31, with
        /// an extra item before the block, would be read at the wrong positions.
        /// </summary>
        public S4F33(List<byte> bytes) : base(bytes)
        {
            TRLINK = MessageBody.SubMessageBody[0].Message;
            HCC HCC = new HCC
            {
                HOACK = MessageBody.SubMessageBody[1].SubMessageBody[0].Message,
                ERRORs = MessageBody.SubMessageBody[1].SubMessageBody[1].SubMessageBody.Select(t => new Error
                {
                    ERRCODE = t.SubMessageBody[0].Message,
                    ERRTEXT = t.SubMessageBody[1].Message
                }).ToList()
            };
            this.HCC = HCC;
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // Encodes TRLINK and then the HCC block, mirroring the positions read in the bytes
                // constructor.
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        TRLINK.ObjToMessage(),
                        new MessageBody
                        {
                            SubMessageBody = new List<MessageBody>
                            {
                                HCC.HOACK.ObjToMessage(),
                                new MessageBody
                                {
                                    SubMessageBody = HCC.ERRORs.Select(t => new MessageBody
                                    {
                                        SubMessageBody = new List<MessageBody>
                                        {
                                            t.ERRCODE.ObjToMessage(),
                                            t.ERRTEXT.ObjToMessage()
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
    /// Kept as a message type with only the base parsing and encoding.
    /// </summary>
    [Description("S4,F34 Not Used")]
    public class S4F34 : BaseSxFx
    {
        public S4F34() { }

        public S4F34(List<byte> bytes) : base(bytes) { }
    }
}
