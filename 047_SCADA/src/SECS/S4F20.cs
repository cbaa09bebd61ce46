/*
 * Maps a three-item list body: TRJOBID, a list of TRATOMICID values, and a two-item list holding
 * the TRACK flag and a list of two-item ERRCODE and ERRTEXT entries. The constructor reads those
 * positions, and encoding rebuilds the same tree through SECSEx.ObjToMessage.
 */
using System.Collections.Generic;
using System.Linq;

namespace SCADA.SECS
{
    public class S4F20 : BaseSxFx
    {
        /// <summary>
        /// 工作的唯一名稱
        /// </summary>
        public List<byte> TRJOBID { get; set; }

        /// <summary>
        /// 工作路由的ID
        /// </summary>
        public List<object> TRATOMICID { get; set; } = new List<object>();

        /// <summary>
        /// 接受碼
        /// </summary>
        public bool TRACK { get; set; }

        /// <summary>
        /// 錯誤代碼
        /// </summary>
        public List<Error> ERRs { get; set; } = new List<Error>();

        public S4F20() { }

        public S4F20(List<byte> bytes)
            : base(bytes)
        {
            TRJOBID = this.MessageBody.SubMessageBody[0].Message;
            // Each child of item 1 becomes one TRATOMICID value as received, so an empty list
            // gives an empty collection.
            TRATOMICID = this.MessageBody.SubMessageBody[1].SubMessageBody.Select(t => t.Message).ToList();
            // TRACK and the error list share the third top-level item, at positions 0 and 1.
            this.TRACK = this.MessageBody.SubMessageBody[2].SubMessageBody[0].Message;
            // Creates one Error per child of that inner list. Each child must hold at least two
            // items, ERRCODE then ERRTEXT.
            this.ERRs = this.MessageBody.SubMessageBody[2].SubMessageBody[1].SubMessageBody.Select(t => new Error
                {
                    ERRCODE = t.SubMessageBody[0].Message,
                    ERRTEXT = t.SubMessageBody[1].Message,
                }).ToList();
        }
        /// <summary>
        /// The body is built only when absent, so properties edited after parsing are ignored.
        /// </summary>
        public override List<byte> Encoding()
        {
            if (this.MessageBody == null)
            {
                // The default empty TRATOMICID and ERRs lists let a new instance encode with zero
                // entries. For example, one error and no atomic IDs yield L[3]{TRJOBID, L[0],
                // L[2]{TRACK, L[1]{L[2]{ERRCODE, ERRTEXT}}}}.
                this.MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        SECSEx.ObjToMessage(TRJOBID),
                        new MessageBody
                        {
                            SubMessageBody = TRATOMICID.Select(t => SECSEx.ObjToMessage(t)).ToList()
                        },
                        new MessageBody
                        {
                            SubMessageBody = new List<MessageBody>
                            {
                                SECSEx.ObjToMessage(TRACK),
                                new MessageBody
                                {
                                    SubMessageBody = ERRs.Select(t => new MessageBody
                                    {
                                        SubMessageBody = new List<MessageBody>
                                        {
                                            SECSEx.ObjToMessage(t.ERRCODE),
                                            SECSEx.ObjToMessage(t.ERRTEXT)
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
}
