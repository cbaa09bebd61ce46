/*
 * Notification item that stores events instead of sending them.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Event;
using ZALVIRIO.SCADA.EventBus.Interface;

namespace ZALVIRIO.SCADA.Notification
{
    public class RecordNotificationItem : BaseNotificationItem
    {
        public override string ClassType
        {
            get =>
                typeof(RecordNotificationItem).FullName + "," + typeof(RecordNotificationItem).Assembly.ManifestModule.Name;
            set
            {
            }
        }

        public override void EventHandle(EventItem item, IEventData eventData)
        {
            // Skips the queued path: each filtered event becomes an EventRecord, which is fired
            // straight to the project as an event change from NotificationServer.
            EventRecord eventRecord = new EventRecord(item, eventData);
            ServerHostManager.GetServerHost().Project.FireEventChanged(this, eventRecord, "NotificationServer", null, null);
        }
    }
}
