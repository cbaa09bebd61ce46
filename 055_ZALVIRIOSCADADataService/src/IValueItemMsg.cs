/*
 * Lets a message carry the ValueItem delivered by a topic subscription.
 */
namespace ZALVIRIO.SCADA.DataService
{
    public interface IValueItemMsg
    {
        /// <summary>
        /// Topic订阅的值
        /// </summary>
        ValueItem ValueItem { get; set; }
    }
}
