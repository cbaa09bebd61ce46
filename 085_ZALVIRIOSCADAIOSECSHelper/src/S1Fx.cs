/*
 * Stream 1 messages: identification (S1F1), variable name lists (S1F11/S1F12) and
 * establish-communication request and answer (S1F13/S1F14). Each class has two directions. A
 * parsing constructor lets the base split the frame, then reads body items by position into
 * properties. Encoding builds a SecsBody tree from those properties and passes it to the base
 * Encoding for the length and header. S1F1, S1F11 and S1F12 build the body only when none exists
 * yet. S1F13 and S1F14 rebuild it on every call, so property edits always reach the output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    /// <summary>
    /// 信息类型（注意在码字中LIST下的子集哪些不需要length域）  
    //Host                               
    //----                               
    // 
    //Connect to remote -<br>          
    //                 Equipment<br>     
    //                 Identification Request (EID) 
    //                                   ‑‑>                                
    //Awaits for Equipment Response      
    //                                  <‑‑ Equip Database Attributes (S1F01)
    //Online Request (OLR)              ‑‑> 
    //Awaits for Equipment Acknowledge   
    //                                  <‑‑ OK To Go Online (S1F02)          
    //Validate system<br>               
    //equipment files and<br>           
    //automation scripts<br>            
    //Select Equipment‑‑(EST)‑‑>        
    //Awaits for Equipment Parameters   
    //                                  <‑‑ Established Communications (S2F30)
    //Initialize Equipment              ‑‑> 
    //(S2F31)<br>                      
    //Awaits for Equipment Response      
    //                                  <‑‑ Initial Complete (S2F32)
    //Terminate due to Equipment Error

    /// </summary>

    public class S1F1 : BaseSxFx
    {
        public S1F1()
        {
            // This sets the reply flag for the primary request after the base constructor runs,
            // so the equipment must answer.
            Header.RequireReply = true;
        }
        public S1F1(List<byte> bytes) : base(bytes)
        {
            // Item 0 is the model name and item 1 the software revision. With an empty body the ?.
            // short-circuits both to null, while a body with fewer than two items throws on
            // indexing.
            MDLN = MessageBody?.SubMessageBody[0].Message;
            SOFTREV = MessageBody?.SubMessageBody[1].Message;
        }
        public override List<byte> Encoding()
        {
            // A parsed message keeps its received body, so changing MDLN or SOFTREV afterwards
            // does not change what is encoded.
            if (MessageBody == null)
            {
                MessageBody = new SecsBody
                {
                    SubMessageBody = new List<SecsBody>
                    {
                        new SecsBody
                        {
                            FormatCode=SecsFormatCode.String,
                            Message=MDLN
                        },
                        new SecsBody
                        {
                            FormatCode=SecsFormatCode.String,
                            Message=SOFTREV
                        }
                    }
                };
            }
            return base.Encoding();
        }

        /// <summary>
        /// 设备范围内的唯一代码,最大长度为20个字符；格式: A20
        /// </summary>
        public string MDLN { get; set; }
        /// <summary>
        /// 识别软件级别,最大长度为20个字符，格式:A20
        /// </summary>
        public string SOFTREV { get; set; }
    }

    /// <summary>
    ///  S1F11(装配报告)
    ///      指定进程生成的变量列表名称
    /// </summary>
    public class S1F11 : BaseSxFx
    {
        public S1F11()
        {
        }
        public S1F11(List<byte> bytes) : base(bytes)
        {
            // Each top-level item is one variable ID. This assumes a body is present, since
            // MessageBody is null when the frame has nothing after its header.
            MessageBody.SubMessageBody.ForEach(t =>
            {
                SVID.Add(t.Message);
            });
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // The format code of each ID comes from its runtime type, so every SVID element
                // must be non-null. For example, a list holding an int and a string encodes two
                // items with different format codes.
                MessageBody = new SecsBody
                {
                    SubMessageBody = SVID.Select(t => new SecsBody
                    {
                        FormatCode = SECSEx.TypeToFormatCode(t.GetType()),
                        Message = t
                    }).ToList()
                };
            }
            List<byte> bytes = base.Encoding();
            return bytes;
        }

        /// <summary>
        /// Filled by the parsing constructor, or by the caller before encoding; the order is kept
        /// in the message.
        /// </summary>
        public List<object> SVID = new List<object>();
    }

    /// <summary>
    ///  S1F12(变量名字回复)
    ///         装配报告返回的应答列表
    /// </summary>
    public class S1F12 : BaseSxFx
    {
        public S1F12()
        {
        }

        public S1F12(List<byte> bytes) : base(bytes)
        {
            // Each top-level item is a three-element list read in order as SVID, SVNAME and UNITS.
            // For example, a body of two such lists yields two SVNRR entries.
            MessageBody.SubMessageBody.ForEach(t =>
            {
                SVNRR.Add(new SVNRR
                {
                    SVID = t.SubMessageBody[0].Message,
                    SVNAME = t.SubMessageBody[1].Message,
                    UNITS = t.SubMessageBody[2].Message
                });
            });
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new SecsBody();
                List<SecsBody> subMessage = new List<SecsBody>();
                SVNRR.ForEach(t =>
                {
                    subMessage.Add(new SecsBody
                    {
                        SubMessageBody = new List<SecsBody>
                        {
                            new SecsBody
                            {
                                // SVIDs are always written as Int16 here, whatever their type,
                                // unlike S1F11 which picks the format from each value.
                                FormatCode=SecsFormatCode.Int16,
                                Message=t.SVID
                            },
                            new SecsBody
                            {
                                FormatCode=SecsFormatCode.String,
                                Message=t.SVNAME
                            },
                            new SecsBody
                            {
                                FormatCode=SecsFormatCode.String,
                                Message=t.UNITS
                            }
                        }
                    });
                });
                MessageBody.SubMessageBody = subMessage;
            }

            base.Encoding();
            return base.Encoding();
        }

        public List<SVNRR> SVNRR { set; get; } = new List<SVNRR>();
    }

    /// <summary>
    /// One row of an S1F12 reply: a variable's ID, name and units, plus a value slot. That slot is
    /// not part of the encoded message.
    /// </summary>
    public class SVNRR
    {
        public object SVID { set; get; }
        public string SVNAME { set; get; }
        public string UNITS { set; get; }
        public DateTime LastUpdateTime { set; get; }
        object _Value;
        public object Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
                // Each assignment of Value stamps the local time, even if the value is unchanged.
                // LastUpdateTime can also be set directly.
                LastUpdateTime = DateTime.Now;
            }
        }
    }

    /// <summary>
    ///  S1F13(建立通信请求)
    /// </summary>
    public class S1F13 : BaseSxFx
    {
        public S1F13()
        {
        }
        public S1F13(List<byte> bytes) : base(bytes)
        {
            // The host sends an empty list; equipment sends (MDLN, SOFTREV).
            if (MessageBody?.SubMessageBody?.Count == 2)
            {
                MDLN = MessageBody.SubMessageBody[0].Message;
                SOFTREV = MessageBody.SubMessageBody[1].Message;
            }
        }

        public string MDLN { get; set; }

        public string SOFTREV { get; set; }

        public override List<byte> Encoding()
        {
            // Both properties null gives an empty list, the host form. If only one is null, it is
            // written as an empty string: MDLN "M1" with a null SOFTREV encodes as ("M1", "").
            MessageBody = new SecsBody
            {
                FormatCode = SecsFormatCode.List,
                SubMessageBody = MDLN == null && SOFTREV == null
                    ? new List<SecsBody>()
                    : new List<SecsBody> { (MDLN ?? "").ObjToMessage(), (SOFTREV ?? "").ObjToMessage() }
            };
            return base.Encoding();
        }
    }

    /// <summary>
    /// S1F14(建立通信应答)
    /// </summary>
    public class S1F14 : BaseSxFx
    {
        public S1F14()
        {
        }
        public S1F14(List<byte> bytes) : base(bytes)
        {
            // Item 0 is the acknowledge code. Item 1 is a nested list whose two entries are MDLN
            // and SOFTREV, so a reply without that inner list throws on indexing.
            COMMACK = MessageBody.SubMessageBody[0].Message;
            MDLN = MessageBody.SubMessageBody[1].SubMessageBody[0].Message;
            SOFTREV = MessageBody.SubMessageBody[1].SubMessageBody[1].Message;
        }

        /// <summary>
        /// 请求收讫码
        /// </summary>
        public List<byte> COMMACK { set; get; } = new List<byte> { 0 };

        /// <summary>
        /// 设备范围内的唯一代码,最大长度为20个字符；格式: A20
        /// </summary>
        public string MDLN { get; set; }
        /// <summary>
        /// 识别软件级别,最大长度为20个字符，格式:A20
        /// </summary>
        public string SOFTREV { get; set; }

        public override List<byte> Encoding()
        {
            // Rebuilt each call. COMMACK, which defaults to a single 0 byte, goes first as binary,
            // followed by an inner list of MDLN and SOFTREV.
            MessageBody = new SecsBody();
            List<SecsBody> body = new List<SecsBody>();
            MessageBody.SubMessageBody = body;
            body.Add(new SecsBody
            {
                Message = COMMACK,
                FormatCode = SecsFormatCode.Bin
            });
            // The inner list node gets no FormatCode here; it is marked as a list only by carrying
            // SubMessageBody.
            SecsBody tb = new SecsBody();
            body.Add(tb);
            List<SecsBody> tbItems = new List<SecsBody>();
            tb.SubMessageBody = tbItems;
            tbItems.Add(new SecsBody
            {
                Message = MDLN,
                FormatCode = SecsFormatCode.String
            });
            tbItems.Add(new SecsBody
            {
                Message = SOFTREV,
                FormatCode = SecsFormatCode.String
            });
            return base.Encoding();
        }
    }
}
