/*
 * Contract for deciding, from an event's item and data, whether the event passes on to
 * notification.
 */
using ZALVIRIO.SCADA.Event;
using ZALVIRIO.SCADA.EventBus.Interface;

namespace ZALVIRIO.SCADA.Notification.Interface
{
    public interface INotificationFilter
    {
        bool Filter(EventItem item, IEventData eventData);
    }
}
