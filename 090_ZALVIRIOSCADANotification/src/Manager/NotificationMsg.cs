/*
 * Bundles the notification item, event data and event item of one event, so the managers can queue
 * it and render it later.
 */
using ZALVIRIO.SCADA.Event;
using ZALVIRIO.SCADA.EventBus.Interface;

namespace ZALVIRIO.SCADA.Notification.Manager
{
    public class NotificationMsg
    {
        public BaseNotificationItem Item { get; set; }
        public IEventData EventData { get; set; }
        public EventItem EventItem { get; set; }

        public NotificationMsg(BaseNotificationItem item, 
        IEventData data, 
        EventItem eventItem)
        {
            this.Item = item;
            this.EventData = data;
            this.EventItem = eventItem;
        }
    }
}
