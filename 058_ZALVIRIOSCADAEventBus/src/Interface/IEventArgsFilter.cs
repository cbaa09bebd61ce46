/*
 * Predicate EventBus checks against event data for each client info; false skips that info's
 * sessions.
 */
namespace ZALVIRIO.SCADA.EventBus.Interface
{
    public interface IEventArgsFilter
    {
        bool ArgsFilter(IEventData eventData);
        string GetFilterDisplay();
    }
}
