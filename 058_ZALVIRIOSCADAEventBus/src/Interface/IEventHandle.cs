/*
 * Callback a subscriber supplies to receive the data of a matched event.
 */
namespace ZALVIRIO.SCADA.EventBus.Interface
{
    public interface IEventHandle
    {
        void Handle(IEventData eventData);
    }
}
