/*
 * A subscription: an event description plus the handler, and the filter EventBus checks before
 * delivery.
 */
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.EventBus.Interface
{
    public interface IEventClientInfo : IEventInfo
    {
        [JsonIgnore]
        IEventHandle EventHandle { get; set; }
        IEventArgsFilter EventArgsFilter { get; set; }
    }
}
