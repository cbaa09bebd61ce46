/*
 * Request carrying only a data ID, which forms the whole body rather than an item of a list.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace SCADA.SECS
{
    /// <summary>
    /// 获取数据请求
    /// </summary>
    [Description("Data Transfer Request (DDR)(H->E[reply])")]
    public class S6F7 : BaseSxFx
    {
        /// <summary>
        /// 数据集ID = EventReport 的Datalds 值 
        /// </summary>
        public object DATAID { get; set; }
        public S6F7() { }
        public S6F7(List<byte> bytes) : base(bytes)
        {
            // The body's message is taken as it is, without conversion; when a new message is
            // built, Encoding writes it back through ObjToMessage.
            DATAID = MessageBody.Message;
        }
        public override List<byte> Encoding()
        {
           if(MessageBody==null)
           {
                MessageBody = SECSEx.ObjToMessage(DATAID);
           }
            return base.Encoding();
        }
    }
}
