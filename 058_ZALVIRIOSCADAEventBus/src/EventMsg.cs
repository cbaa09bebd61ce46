/*
 * Carries a registered event guid and its data from a Trigger call to the thread that delivers it.
 */
using System;
using ZALVIRIO.SCADA.EventBus.Interface;

namespace ZALVIRIO.SCADA.EventBus
{
    public class EventMsg
    {
        public string Guid { get; set; }
        public IEventData EventData { get; set; }

        public EventMsg(string guid, IEventData eventData)
        {
            this.Guid = guid;
            this.EventData = eventData;
        }
    }
}
