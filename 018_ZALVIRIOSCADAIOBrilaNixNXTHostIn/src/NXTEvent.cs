/*
 * One event entry of a SETEV message: ToString writes the event name followed by ACK or No ACK,
 * and an acknowledgement is requested unless NeedAck is cleared.
 */
namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    /// <summary>
    /// 设定交换事件
    /// </summary>
    public class NXTEvent
    {
        /// <summary>
        /// 事件名称
        /// </summary>
        public string EventName { get; set; }

        /// <summary>
        /// 应答标志
        /// </summary>
        public bool NeedAck { get; set; } = true;

        public override string ToString()
        {
            return $"{this.EventName} {(NeedAck ? "ACK" : "No ACK")}";
        }
    }
}
