/*
 * Pairs an event description with a subscriber's handler and optional argument filter. The
 * constructor copies only source, module and event name, the fields EventInfo equality compares.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.EventBus.Interface;

namespace ZALVIRIO.SCADA.EventBus
{
    public class EventClientInfo:EventInfo,IEventClientInfo
    {
        /// <summary>
        /// Newtonsoft skips the handler when serializing, while the filter is still written out.
        /// </summary>
        [JsonIgnore]
        public IEventHandle EventHandle { get; set; }
        public IEventArgsFilter EventArgsFilter { get;set; }
        public EventClientInfo(EventInfo info,IEventHandle eventHandle, IEventArgsFilter eventArgsFilter)
        {
            this.EventSource = info.EventSource;
            this.ModuleName = info.ModuleName;
            this.EventName = info.EventName;
            this.EventHandle = eventHandle;
            this.EventArgsFilter = eventArgsFilter;
        }
    }
}
