/*
 * Per-connection target that EventServer passes registrations and triggered events to.
 */
namespace ZALVIRIO.SCADA.EventBus.Interface
{
    public interface IServerSession
    {
        void Register(IEventInfo eventInfo);
        void Trigger(IEventInfo eventInfo, IEventData eventData);
    }
}
