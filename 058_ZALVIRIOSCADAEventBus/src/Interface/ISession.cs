/*
 * Receiver that SessionManager.Send hands each delivered event's guid and data to.
 */
namespace ZALVIRIO.SCADA.EventBus.Interface
{
    public interface ISession
    {
        void Send(string guid, IEventData eventData);
    }
}
