/*
 * Maps an event report message to fields and back. The body is a list of data ID, event ID and a
 * list of reports, and each report is a pair of report ID and a list of values. Decoding has no
 * exception handling, so a body with missing items throws from the constructor.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SCADA.SECS
{
    /// <summary>
    /// 事件报告 （通知GEM主机）
    /// </summary>
    [Description("Event Report Send (ERS) ")]
    public class S6F11 : BaseSxFx
    {
        /// <summary>
        ///数据集ID
        /// </summary>
        public object DATAID { get; set; }
        /// <summary>
        /// 事件ID如 2001/2002
        /// </summary>
        public object CEID { get; set; }
        /// <summary>
        /// 报告集
        /// </summary>
        public List<Report> Reports { get; set; }
        public S6F11() { }
        public S6F11(List<byte> bytes) : base(bytes)
        {
            DATAID = MessageBody.SubMessageBody[0].Message;
            CEID = MessageBody.SubMessageBody[1].Message;
            // Report values go through MessageToObject, while RPTID, DATAID and CEID keep the raw
            // item message.
            Reports = MessageBody.SubMessageBody[2].SubMessageBody.Select(t => new Report
            {
                RPTID = t.SubMessageBody[0].Message,
                V = t.SubMessageBody[1].SubMessageBody.Select(p => p.MessageToObject()).ToList()
            }).ToList();
        }

        /// <summary>
        /// One entry of the report list; RPTID is the first item of each report and V the second.
        /// </summary>
        public class Report
        {

            public object RPTID { get; set; }
            public List<object> V { get; set; }
        }

        public override List<byte> Encoding()
        {
            // Only a new message is built from the fields, and that reads Reports and each V, so
            // they must be assigned first. Values are converted back with ObjToMessage.
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody> {
                        SECSEx.ObjToMessage(DATAID),
                        SECSEx.ObjToMessage(CEID),
                        new MessageBody
                        { SubMessageBody=Reports.Select(t=> new MessageBody
                        {
                            SubMessageBody = new List<MessageBody>
                            {
                                SECSEx.ObjToMessage(t.RPTID),
                                new MessageBody
                                {
                                    SubMessageBody=t.V.Select(p=>p.ObjToMessage()).ToList()
                                }
                            }
                        }).ToList()}
                    }
                };
            }
            return base.Encoding();
        }
    }


}
