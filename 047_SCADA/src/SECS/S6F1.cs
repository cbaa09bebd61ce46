/*
 * Converts trace data between a SECS message body and typed fields. The byte constructor reads a
 * four-item list by position: trace ID, sample number, time text, then a list of values. Encoding
 * rebuilds the same list from the fields, but only when no body exists yet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SCADA.SECS
{
    /// <summary>
    /// 趋势报告 
    /// </summary>
    [Description("Trace Data Send (TDS)(E->H[reply])")]
    public class S6F1 : BaseSxFx
    {
        /// <summary>
        /// 数采ID
        /// </summary>
        [Description("Trace request ID 字符串或整形")]
        public object TRID { get; set; }
        /// <summary>
        /// 采样间隔个数应该转换成bit指定 0是禁用
        /// </summary>
        public object SMPLN { get; set; }
        /// <summary>
        /// 当前时间
        /// </summary>
        public DateTime STIME { get; set; }
        /// <summary>
        /// 数据详情 与STIME 相对应（采样次数一致）如果有25个则为25组数据
        /// </summary>
        public List<object> SV = new List<object>();
        public S6F1() { }
        public S6F1(List<byte> bytes) : base(bytes)
        {
            try
            {
                TRID = MessageBody.SubMessageBody[0].Message;
                SMPLN = MessageBody.SubMessageBody[1].Message;

                // The length of the time text picks its format. 12 characters is read as a
                // two-digit year down to seconds, and 16 characters as a four-digit year plus
                // hundredths; any other length leaves STIME at its default.
                if (MessageBody.SubMessageBody[2].Message.Length == 12)
                {
                    STIME = DateTime.ParseExact(MessageBody.SubMessageBody[2].Message, "yyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
                }
                else if (MessageBody.SubMessageBody[2].Message.Length == 16)
                {
                    STIME = DateTime.ParseExact(MessageBody.SubMessageBody[2].Message, "yyyyMMddHHmmssff", System.Globalization.CultureInfo.CurrentCulture);
                }


                // Each child of the fourth item becomes one raw message value, with no type
                // conversion.
                SV = MessageBody.SubMessageBody[3].SubMessageBody.Select(t => t.Message).ToList();
            }
            catch (Exception ex)
            {
                // Any failure, such as a body with too few items, is printed and swallowed. Fields
                // assigned before the failure keep their parsed values and the rest keep their
                // defaults.
                ex.Print();
            }

        }

        public override List<byte> Encoding()
        {
            // A body that is already present, as after the byte constructor, is encoded unchanged,
            // so later property edits are not applied. A newly built body always uses the
            // 16-character time format.
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody> {
                        SECSEx.ObjToMessage(TRID),
                        SECSEx.ObjToMessage(SMPLN),
                        SECSEx.ObjToMessage(STIME.ToString("yyyyMMddHHmmssff")),
                        new MessageBody{ SubMessageBody= SV.Select(t=>SECSEx.ObjToMessage(t)).ToList()}
                    }
                };

            }

            return base.Encoding();
        }
    }
}
