/*
 * Maps a group of SECS stream 3 messages between typed properties and the nested MessageBody tree
 * that BaseSxFx turns into bytes. Each class with fields has a bytes constructor and an Encoding
 * override. The constructor lets the base parse the data, then copies items out of the tree by
 * fixed position. The Encoding override builds the tree from the properties only while MessageBody
 * is still null, then hands off to base.Encoding. Most item format codes come from the value's
 * runtime type through TypeToFormatCode, while the single-byte MF and MIDAC fields are written as
 * binary; several reply classes reuse the layout of S3F18 or of stream 2 classes.
 */
using System.Collections.Generic;
using System.Linq;

namespace SCADA.SECS
{
    /// <summary>
    /// Message whose body is one item holding MIDAC rather than a list.
    /// </summary>
    public class S3F14 : BaseSxFx
    {
        /// <summary>
        /// Parsing reads only element 0 of the body's Message, so any further elements in a longer
        /// item are ignored.
        /// </summary>
        public byte MIDAC { get; set; }

        public S3F14() { }
        public S3F14(List<byte> bytes) : base(bytes)
        {
            MIDAC = MessageBody.Message[0];
        }


        public override List<byte> Encoding()
        {
            // The tree is built only while MessageBody is null. A body that already exists is
            // encoded unchanged, such as the one the bytes constructor read from or one left by an
            // earlier Encoding call, so later edits to MIDAC do not reach the output.
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    FormatCode = SECSFormatCode.Bin,
                    Message = new List<byte>() { MIDAC }
                };
            }
            return base.Encoding();
        }
    }

    /// <summary>
    /// Takes its whole layout and encoding from S2F39. C# constructors are not inherited and only a
    /// parameterless one is declared, so this class cannot be built directly from received bytes.
    /// </summary>
    public class S3F15 : S2F39
    {
        public S3F15() { }
    }

    public class S3F16 : S2F2
    {
        public S3F16() { }
        /// <summary>
        /// Parsing is done entirely by the S2F2 bytes constructor, so the fields are the ones S2F2
        /// defines.
        /// </summary>
        public S3F16(List<byte> bytes) : base(bytes)
        {
        }
    }

    /// <summary>
    /// Body is a five-item list in this order: DATAID, CARRIERACTION, CARRIERSPEC, PTN, then a list
    /// of attribute pairs. The constructor reads positions 0 to 4 and Encoding writes them in the
    /// same order.
    /// </summary>
    public class S3F17 : BaseSxFx
    {
        /// <summary>
        /// Typed as object so whatever item type arrives is stored as is. On encoding, its runtime
        /// type picks the format code, so it must be non-null before Encoding builds the body.
        /// </summary>
        public object DATAID { get; set; }

        public string CARRIERACTION { get; set; }

        public string CARRIERSPEC { get; set; }

        public object PTN { get; set; }

        public List<CarrierAttr> CarrierAttrs { get; set; } = new List<CarrierAttr>();

        public S3F17() { }
        public S3F17(List<byte> bytes) : base(bytes)
        {
            DATAID = MessageBody.SubMessageBody[0].Message;
            CARRIERACTION = MessageBody.SubMessageBody[1].Message;
            CARRIERSPEC = MessageBody.SubMessageBody[2].Message;
            PTN = MessageBody.SubMessageBody[3].Message;

            // Each element of the fifth item must itself be a two-item list, read as ID then data.
            // An empty fifth list gives an empty CarrierAttrs.
            CarrierAttrs = MessageBody.SubMessageBody[4].SubMessageBody.Select(t => new CarrierAttr()
            {
                CATTRID = t.SubMessageBody[0].Message,
                CATTRDATA = t.SubMessageBody[1].Message,
            }).ToList();
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody()
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        new MessageBody
                        {
                            // GetType is called on each value, so DATAID, CARRIERACTION,
                            // CARRIERSPEC and PTN all need values when the body is built here.
                            FormatCode = this.DATAID.GetType().TypeToFormatCode(),

                            Message = this.DATAID,
                        },
                        new MessageBody
                        {
                            FormatCode = this.CARRIERACTION.GetType().TypeToFormatCode(),

                            Message = this.CARRIERACTION,
                        },
                        new MessageBody
                        {
                            FormatCode = this.CARRIERSPEC.GetType().TypeToFormatCode(),

                            Message = this.CARRIERSPEC,
                        },
                        new MessageBody
                        {
                            FormatCode = this.PTN.GetType().TypeToFormatCode(),

                            Message = this.PTN,
                        },
                        new MessageBody
                        {
                            SubMessageBody = (CarrierAttrs.Select(t=>new MessageBody{
                                SubMessageBody = new List<MessageBody>
                                {
                                    new MessageBody
                                    {
                                        // Each attribute is rebuilt as a two-item list with ID
                                        // first, matching the order the bytes constructor reads.
                                        // For example, two attributes give a fifth item holding
                                        // two two-item lists.
                                        FormatCode = t.CATTRID.GetType().TypeToFormatCode(),

                                        Message=t.CATTRID,
                                    },
                                    new MessageBody
                                    {
                                        FormatCode = t.CATTRDATA.GetType().TypeToFormatCode(),

                                        Message = t.CATTRDATA,
                                    }
                                }
                            }).ToList())
                        }
                    }
                };
            }

            return base.Encoding();
        }
    }

    /// <summary>
    /// One identifier and value pair inside the attribute list of S3F17.
    /// </summary>
    public class CarrierAttr
    {
        public string CATTRID { get; set; }

        /// <summary>
        /// Kept as object so the received item type survives a parse and re-encode. Like CATTRID,
        /// it must be non-null when S3F17 builds its body.
        /// </summary>
        public object CATTRDATA { get; set; }

        public CarrierAttr() { }
    }

    /// <summary>
    /// Body is a two-item list: CAACK, then a list of ERRCODE and ERRTEXT pairs. S3F20, S3F22,
    /// S3F24 and S3F26 inherit this layout unchanged.
    /// </summary>
    public class S3F18 : BaseSxFx
    {
        /// <summary>
        /// Unlike MF and MIDAC, this byte is encoded through the type mapping of byte rather than
        /// an explicit binary list.
        /// </summary>
        public byte CAACK { get; set; }

        /// <summary>
        /// Starts empty, so a reply built without errors still encodes an empty second list.
        /// </summary>
        public List<Error> ERRs { get; set; } = new List<Error>();

        public S3F18() { }
        public S3F18(List<byte> bytes) : base(bytes)
        {
            CAACK = MessageBody.SubMessageBody[0].Message;
            // Each error entry must be a two-item list with code first. A message whose second
            // item has no sub-items gives an empty ERRs.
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
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        new MessageBody
                        {
                            FormatCode=CAACK.GetType().TypeToFormatCode(),
                            Message = CAACK
                        },
                        new MessageBody
                        {
                            SubMessageBody = ERRs.Select(t=>new MessageBody
                            {
                                SubMessageBody = new List<MessageBody>
                                {
                                    new MessageBody
                                    {
                                        // Both ERRCODE and ERRTEXT need values, since GetType on
                                        // each chooses the item's format code.
                                        FormatCode = t.ERRCODE.GetType().TypeToFormatCode(),

                                        Message=t.ERRCODE
                                    },
                                    new MessageBody
                                    {
                                        FormatCode = t.ERRTEXT.GetType().TypeToFormatCode(),

                                        Message=t.ERRTEXT
                                    }
                                }
                            }).ToList()
                        }
                    }
                };
            }
            var result= base.Encoding();
            return result;
        }
    }

    /// <summary>
    /// Adds no fields, so parsing and encoding are whatever BaseSxFx does with the body.
    /// </summary>
    public class S3F19 : BaseSxFx
    {
        public S3F19() { }
        public S3F19(List<byte> bytes) : base(bytes)
        {
        }
    }

    /// <summary>
    /// Body is a two-item list: MF as one binary byte, then a list of three-item entries in the
    /// order LOC, QUA, MID.
    /// </summary>
    public class S3F2 : BaseSxFx
    {
        /// <summary>
        /// Read as element 0 of the first item's Message and written back as a one-element binary
        /// list, so the two directions match.
        /// </summary>
        public byte MF { get; set; }

        /// <summary>
        /// Initialised here, before the constructor body runs, so the parsing loop appends to an
        /// empty list rather than a null one.
        /// </summary>
        public List<MSD> MSD { get; set; } = new List<MSD>();

        public S3F2() { }
        public S3F2(List<byte> bytes) : base(bytes)
        {
            MF = MessageBody.SubMessageBody[0].Message[0];

            // Appends rather than replaces. With two received entries, MSD ends with exactly two
            // items because it starts empty.
            MessageBody.SubMessageBody[1].SubMessageBody.ForEach(t =>
            {

                MSD.Add(new MSD
                {
                    LOC = t.SubMessageBody[0].Message,
                    QUA = t.SubMessageBody[1].Message,
                    MID = t.SubMessageBody[2].Message
                });

            });
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>()
                };

                // The first item is forced to binary regardless of what TypeToFormatCode would map
                // a byte to. For example, MF = 1 gives a binary item holding [1].
                MessageBody.SubMessageBody.Add(new MessageBody
                {
                    FormatCode = SECSFormatCode.Bin,
                    Message = new List<byte>() { MF }
                });

                // Each MSD becomes a three-item list, so two entries produce a second item holding
                // two three-item lists. LOC, QUA and MID must all be non-null.
                MessageBody.SubMessageBody.Add(
                    new MessageBody
                    {
                        SubMessageBody = MSD.Select(t => new MessageBody
                        {
                            SubMessageBody = new List<MessageBody>
                            {
                                new MessageBody
                                {
                                    FormatCode = t.LOC.GetType().TypeToFormatCode(),
                                     Message=t.LOC
        },
                                new MessageBody
                                {
                                    FormatCode = t.QUA.GetType().TypeToFormatCode(),
                                    Message=t.QUA
                                },
                                new MessageBody
                                {
                                    FormatCode = t.MID.GetType().TypeToFormatCode(),
                                    Message=t.MID
                                }
                            }
                        }).ToList()
                    });

            }
            return base.Encoding();
        }
    }

    /// <summary>
    /// One entry of S3F2: three values kept as object so their received types carry through to
    /// encoding.
    /// </summary>
    public class MSD
    {
        public object LOC { get; set; }

        public object QUA { get; set; }

        public object MID { get; set; }

        public MSD() { }
    }

    /// <summary>
    /// Same body as S3F18: acknowledge code plus error list.
    /// </summary>
    public class S3F20 : S3F18
    {
        public S3F20() { }

        public S3F20(List<byte> bytes) : base(bytes)
        {
        }
    }

    /// <summary>
    /// Body is a three-item list: PORTGRPNAME, PORTACCESS, then a flat list of PTN values.
    /// </summary>
    public class S3F21 : BaseSxFx
    {
        public string PORTGRPNAME { get; set; }

        public object PORTACCESS { get; set; }

        /// <summary>
        /// Has no initialiser, unlike the list properties of the other classes. It stays null until
        /// assigned or parsed, and Encoding calls Select on it.
        /// </summary>
        public List<object> PTNs { get; set; }


        public S3F21() { }
        public S3F21(List<byte> bytes) : base(bytes)
        {
            PORTGRPNAME = MessageBody.SubMessageBody[0].Message;
            PORTACCESS = MessageBody.SubMessageBody[1].Message;
            // Each element is taken straight from its Message with no inner list, unlike the
            // paired entries used elsewhere in these messages.
            PTNs = MessageBody.SubMessageBody[2].SubMessageBody.Select(t => t.Message).ToList();
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // Each PTN becomes a single item whose format follows its own runtime type, so
                // mixed types in the list each keep their own code.
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        new MessageBody
                        {
                            FormatCode = PORTGRPNAME.GetType().TypeToFormatCode(),
                            Message = PORTGRPNAME
                        },
                        new MessageBody
                        {
                            FormatCode = PORTACCESS.GetType().TypeToFormatCode(),
                            Message = PORTACCESS
                        },
                        new MessageBody
                        {
                            SubMessageBody = PTNs.Select(t=>new MessageBody{FormatCode=t.GetType().TypeToFormatCode(),Message = t}).ToList()
                        }
                    }
                };
            }

            var result = base.Encoding();
            return result;
        }
    }

    /// <summary>
    /// Same body as S3F18.
    /// </summary>
    public class S3F22 : S3F18
    {
        public S3F22() { }
        public S3F22(List<byte> bytes) : base(bytes)
        {
        }
    }

    /// <summary>
    /// Body is a three-item list: PGRPACTION, PORTGRPNAME, then a list of Parameter pairs read as
    /// name then value.
    /// </summary>
    public class S3F23 : BaseSxFx
    {
        public string PGRPACTION { get; set; }

        public string PORTGRPNAME { get; set; }

        public List<Parameter> Parameters { get; set; } = new List<Parameter>();

        public S3F23() { }
        public S3F23(List<byte> bytes) : base(bytes)
        {
            PGRPACTION = MessageBody.SubMessageBody[0].Message;
            PORTGRPNAME = MessageBody.SubMessageBody[1].Message;
            // Each parameter entry must be a two-item list. An empty third list gives an empty
            // Parameters.
            Parameters = MessageBody.SubMessageBody[2].SubMessageBody.Select(t => new Parameter
            {
                CPNAME = t.SubMessageBody[0].Message,
                CPVAL = t.SubMessageBody[1].Message,
            }).ToList();
        }

        /// <summary>
        /// Built only while MessageBody is null. Both strings and every CPNAME and CPVAL must be
        /// non-null, because GetType on each chooses its format code.
        /// </summary>
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody()
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        new MessageBody
                        {
                            FormatCode = PGRPACTION.GetType().TypeToFormatCode(),

                            Message = PGRPACTION
                        },
                        new MessageBody
                        {
                            FormatCode = PORTGRPNAME.GetType().TypeToFormatCode(),

                            Message = PORTGRPNAME
                        },
                        new MessageBody
                        {
                            SubMessageBody = Parameters.Select(t=>new MessageBody
                            {
                                SubMessageBody = new List<MessageBody>
                                {
                                    new MessageBody
                                    {
                                        FormatCode = t.CPNAME.GetType().TypeToFormatCode(),

                                        Message = t.CPNAME
                                    },
                                    new MessageBody
                                    {
                                        FormatCode = t.CPVAL.GetType().TypeToFormatCode(),

                                        Message = t.CPVAL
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

    /// <summary>
    /// Same body as S3F18.
    /// </summary>
    public class S3F24 : S3F18
    {
        public S3F24() { }
        public S3F24(List<byte> bytes) : base(bytes)
        {
        }
    }

    /// <summary>
    /// Body is a three-item list: PORTACTION, PTN, then Parameter pairs, the same pair layout S3F23
    /// uses.
    /// </summary>
    public class S3F25 : BaseSxFx
    {
        public string PORTACTION { get; set; }
        public object PTN { get; set; }
        public List<Parameter> Parameters { get; set; } = new List<Parameter>();
        public S3F25() { }
        public S3F25(List<byte> bytes) : base(bytes)
        {
            PORTACTION = MessageBody.SubMessageBody[0].Message;

            PTN = MessageBody.SubMessageBody[1].Message;

            // Position 2 holds the parameter list. Each element must supply at least two
            // sub-items, name first, or indexing them fails.
            Parameters = MessageBody.SubMessageBody[2].SubMessageBody.Select(t => new Parameter
            {
                CPNAME = t.SubMessageBody[0].Message,
                CPVAL = t.SubMessageBody[1].Message
            }).ToList();
        }

        /// <summary>
        /// A body already present, such as one the bytes constructor parsed, is encoded unchanged,
        /// so edits made to properties after parsing are not sent.
        /// </summary>
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        new MessageBody
                        {
                            FormatCode = PORTACTION.GetType().TypeToFormatCode(),
                            Message = PORTACTION
                        },
                        new MessageBody
                        {
                            FormatCode = PTN.GetType().TypeToFormatCode(),
                            Message = PTN
                        },
                        new MessageBody
                        {
                            SubMessageBody = Parameters.Select(t=>new MessageBody
                            {
                                SubMessageBody = new List<MessageBody>
                                {
                                    new MessageBody
                                    {
                                        FormatCode = t.CPNAME.GetType().TypeToFormatCode(),
                                        Message = t.CPNAME
                                    },
                                    new MessageBody
                                    {
                                        FormatCode = t.CPVAL.GetType().TypeToFormatCode(),
                                        Message = t.CPVAL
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

    /// <summary>
    /// Same body as S3F18.
    /// </summary>
    public class S3F26 : S3F18
    {
        public S3F26() { }
        public S3F26(List<byte> bytes) : base(bytes)
        {
        }
    }

    /// <summary>
    /// Adds no fields, so the body is left to BaseSxFx.
    /// </summary>
    public class S3F3 : BaseSxFx
    {
        public S3F3() { }
        public S3F3(List<byte> bytes) : base(bytes)
        {

        }
    }

    /// <summary>
    /// Same shape as S3F2, except that each entry starts with TTC instead of LOC.
    /// </summary>
    public class S3F4 : BaseSxFx
    {
        public byte MF { get; set; }

        public List<TCD> TCD { get; set; } = new List<TCD>();

        public S3F4() { }
        public S3F4(List<byte> bytes) : base(bytes)
        {
            // MF comes from element 0 of the first item's Message, mirroring the one-byte binary
            // item written in Encoding.
            MF = MessageBody.SubMessageBody[0].Message[0];

            // Appends to the TCD list already created by its initialiser. Each element must hold
            // three sub-items in the order TTC, QUA, MID.
            MessageBody.SubMessageBody[1].SubMessageBody.ForEach(t =>
            {

                TCD.Add(new TCD
                {
                    TTC = t.SubMessageBody[0].Message,
                    QUA = t.SubMessageBody[1].Message,
                    MID = t.SubMessageBody[2].Message
                });

            });
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>()
                };

                // The first item is always one binary byte. For example, MF = 0 with three TCD
                // entries encodes as a binary [0] followed by a list of three three-item lists.
                MessageBody.SubMessageBody.Add(new MessageBody
                {
                    FormatCode = SECSFormatCode.Bin,
                    Message = new List<byte>() { MF }
                });

                MessageBody.SubMessageBody.Add(
                    new MessageBody
                    {
                        SubMessageBody = TCD.Select(t => new MessageBody
                        {
                            SubMessageBody = new List<MessageBody>
                            {
                                new MessageBody
                                {
                                    // TTC, QUA and MID must all be non-null, since each value's
                                    // runtime type selects its format code.
                                    FormatCode = t.TTC.GetType().TypeToFormatCode(),
                                     Message=t.TTC
                                },
                                new MessageBody
                                {
                                    FormatCode = t.QUA.GetType().TypeToFormatCode(),
                                    Message=t.QUA
                                },
                                new MessageBody
                                {
                                    FormatCode = t.MID.GetType().TypeToFormatCode(),
                                    Message=t.MID
                                }
                            }
                        }).ToList()
                    });

            }
            return base.Encoding();
        }
    }

    /// <summary>
    /// One entry of S3F4, holding three untyped values that keep their received types for
    /// re-encoding.
    /// </summary>
    public class TCD
    {
        public object TTC { get; set; }

        public object QUA { get; set; }

        public object MID { get; set; }

        public TCD() { }
    }
}
