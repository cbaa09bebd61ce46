/*
 * Maps SECS-II stream 5, 6 and 7 messages to typed properties and back. Each decoding constructor
 * hands the raw bytes to BaseSxFx, then reads fields by position from the MessageBody tree. Each
 * Encoding override builds MessageBody from the properties only when it is still null, then lets
 * base.Encoding produce the bytes. As a result, a message decoded from bytes re-encodes the body
 * it was parsed from, and property changes made afterwards do not reach the output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    /// <summary>
    /// 啟用/停用警告傳送(H->E)[reply]
    /// </summary>
    [Description("Enable/Disable Alarm Send (EAS)（H->E[reply]")]
    public class S5F3 : BaseSxFx
    {
        /// <summary>
        /// 動作
        /// </summary>
        public AlarmAction Action { get; set; }

        /// <summary>
        /// 警告類型
        /// </summary>
        public AlarmType AlarmType { get; set; }

        /// <summary>
        /// 二位元命令碼
        /// </summary>
        public byte ALCD
        {
            // Bit 7 carries the action and the low seven bits carry the alarm type, so 0x80 is
            // OR-ed in only for Set.
            get
            {
                if (Action == AlarmAction.Set)
                    return (byte)((byte)AlarmType | 0x80);
                return (byte)((byte)AlarmType & 0x7F);
            }
            private set
            {
                // Shifting a byte right by 7 leaves only 0 or 1, so 0x85 gives Action
                // (AlarmAction)1 and AlarmType (AlarmType)5 from 0x85 & 0x7F.
                Action = (AlarmAction)(value >> 7);
                AlarmType = (AlarmType)(value & 0x7F);
            }
        }

        /// <summary>
        /// 警告內容 ASCII(multi-byte)
        /// </summary>
        public object ALID { get; set; }

        public S5F3() { }

        /// <summary>
        /// 將SECS2訊息解析成S5F3
        /// </summary>
        public S5F3(List<byte> bytes) : base(bytes)
        {
            // The body is a two-item list. The first byte of item 0 passes through the private
            // ALCD setter, which splits it into Action and AlarmType.
            ALCD = MessageBody.SubMessageBody[0].Message[0];
            ALID = MessageBody.SubMessageBody[1].Message;
        }

        public override List<byte> Encoding()
        {
            // Skipping the rebuild when a body already exists keeps a parsed message byte-for-byte
            // as received.
            if (MessageBody == null)
                MessageBody = new SecsBody()
                {
                    SubMessageBody = new List<SecsBody>()
                    {
                         ALCD.ByteToBinMessage(),
                         ALID.ObjToMessage()
                    }
                };
            return base.Encoding();
        }
    }

    [Description("Event Report Send (ERS) ")]
    public class S6F11 : BaseSxFx
    {
        /// <summary>
        /// 報告資料編號
        /// </summary>
        public object DATAID { get; set; }

        /// <summary>
        /// 事件編號
        /// </summary>
        public object CEID { get; set; }

        /// <summary>
        /// 報告內文
        /// </summary>

        public List<Report> Reports { get; set; }

        public S6F11() { }

        /// <summary>
        /// Any exception while reading is swallowed, leaving the later properties at their
        /// defaults. For example, a missing third item leaves Reports null.
        /// </summary>
        public S6F11(List<byte> bytes) : base(bytes)
        {
            try
            {
                DATAID = MessageBody.SubMessageBody[0].Message;
                CEID = MessageBody.SubMessageBody[1].Message;
                // If item 2 is null, the null-conditional comparison is false, so Reports stays
                // null instead of throwing.
                if (MessageBody.SubMessageBody[2]?.BodyItemCount > 0)
                {
                    // Each report is a two-item list: RPTID, then a list whose items are converted
                    // to plain objects by MessageToObject.
                    Reports = MessageBody.SubMessageBody[2].SubMessageBody.Select(t => new Report
                    {
                        RPTID = t.SubMessageBody[0].Message,
                        V = t.SubMessageBody[1].SubMessageBody.Select(p => p.MessageToObject()).ToList()
                    }).ToList();
                }
            }
            catch (Exception)
            { }
        }

        public override List<byte> Encoding()
        {
            // Reports and each report's V must be non-null here, because Select on a null sequence
            // throws. The nesting mirrors the decoder: DATAID, CEID, then a list of RPTID and
            // value-list pairs.
            if (MessageBody == null)
                MessageBody = new SecsBody()
                {
                    SubMessageBody = new List<SecsBody>()
                     {
                         DATAID.ObjToMessage(),
                         CEID.ObjToMessage(),
                         new SecsBody{SubMessageBody= Reports.Select(t=>new SecsBody{
                             SubMessageBody=new List<SecsBody>()
                             {
                                 t.RPTID.ObjToMessage(),
                                  new SecsBody{SubMessageBody= t.V.Select(p=>p.ObjToMessage()).ToList()
                                  }
                             }
                         }).ToList()}
                     }
                };
            return base.Encoding();
        }

        public class Report
        {
            public object RPTID { get; set; }
            public List<object> V { get; set; }
        }
    }

    [Description("Event Report Acknowledge (ERA)")]
    public class S6F12 : S6F2
    {
        public S6F12() { }
        public S6F12(List<byte> bytes) : base(bytes) { }

        public override List<byte> Encoding()
        {
            return base.Encoding();
        }
    }

    [Description("Event Report Request (ERR)  S,H->E")]
    public class S6F15 : BaseSxFx
    {
        /// <summary>
        /// 事件編號
        /// </summary>
        public object CEID { get; set; }

        public S6F15()
        {
        }

        public S6F15(List<byte> bytes) : base(bytes)
        {
            // Unlike the list-shaped messages here, the body is a single item holding CEID
            // directly.
            CEID = MessageBody.Message;
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
                MessageBody = CEID.ObjToMessage();
            return base.Encoding();
        }
    }

    [Description("Event Report Data (ERD)")]
    public class S6F16 : S6F11
    {
        public S6F16() { }

        public S6F16(List<byte> bytes) : base(bytes) { }
    }

    [Description("")]
    public class S6F2 : BaseSxFx
    {
        public byte ACKC6 { get; set; }

        public S6F2()
        {
            // Only a newly built message changes this flag. A decoded one keeps whatever header
            // the base parsed.
            this.Header.RequireReply = false;
        }

        public S6F2(List<byte> bytes) : base(bytes)
        {
            // The acknowledge code is the first byte of a single binary item.
            ACKC6 = MessageBody.Message[0];
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
                MessageBody = ACKC6.ByteToBinMessage();
            return base.Encoding();
        }
    }

    public class S7F23 : BaseSxFx
    {
        public S7F23()
        {
        }
        public object PPID { get; set; }
        public object MDLN { get; set; }
        public object SOFTRER { get; set; }
    }

    public class S7F24
    {
        public S7F24()
        {
        }
    }

    public class S7F25 : BaseSxFx
    {
        public object PPID { get; set; }
        public S7F25()
        {

        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // Creates a single String-format item whose Message is PPID, rather than a list
                // holding one item.
                MessageBody = new SecsBody { SubMessageBody = new List<SecsBody>() };
                MessageBody.FormatCode = SecsFormatCode.String;
                MessageBody.Message = PPID;
            }
            return base.Encoding();
        }
    }

    public class S7F26
    {
        public S7F26()
        {
        }
    }

    [Description("Process Program Send (PPS) ")]
    public class S7F3 : BaseSxFx
    {
        public S7F3() { }

        public S7F3(List<byte> bytes) : base(bytes)
        {
            // The body is a two-item list: process program id first, then the program body.
            PPID = MessageBody.SubMessageBody[0].Message;
            PPIBODY = MessageBody.SubMessageBody[1].Message;
        }
        public object PPID { get; set; }
        public object PPIBODY { get; set; }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new SecsBody { SubMessageBody = new List<SecsBody>() };
                // The add order must stay PPID then PPIBODY so that the decoding constructor's
                // indexes 0 and 1 read them back correctly.
                MessageBody.SubMessageBody.Add(PPID.ObjToMessage());
                MessageBody.SubMessageBody.Add(PPIBODY.ObjToMessage());
            }
            return base.Encoding();
        }
    }

    /// <summary>
    /// Pairs a one-byte error code with its text.
    /// </summary>
    public class SECSError
    {
        /// <summary>
        /// 錯誤碼
        /// </summary>
        public Byte ErrorCode { get; set; }

        /// <summary>
        /// 錯誤訊息
        /// </summary>
        public String ErrorText { get; set; }
    }
}
