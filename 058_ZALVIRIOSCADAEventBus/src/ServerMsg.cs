/*
 * Queued pair of event description and data that EventServer's Send thread forwards to each server
 * session.
 */
using ZALVIRIO.SCADA.EventBus.Interface;

namespace ZALVIRIO.SCADA.EventBus
{
    public class ServerMsg
    {
        public IEventInfo EventInfo { get; set; }
        public IEventData EventData { get; set; }

        public ServerMsg(IEventInfo eventInfo, IEventData eventData)
        {
            this.EventInfo = eventInfo;
            this.EventData = eventData;
        }
    }
}
