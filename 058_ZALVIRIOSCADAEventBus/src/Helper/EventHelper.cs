/*
 * Builds an EventInfo from module name, event name and source, using a fixed default source when
 * none is passed.
 */
using ZALVIRIO.SCADA.EventBus.Interface;

namespace ZALVIRIO.SCADA.EventBus.Helper
{
    public class EventHelper
    {
        public IEventInfo GetEventInfo(string moduleName, string eventName, string eventSource = "lcoalhost")
        {
            return new EventInfo()
            {
                ModuleName = moduleName,
                EventName = eventName,
                EventSource = eventSource
            };
        }

    }
}
