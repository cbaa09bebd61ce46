using System;

namespace ZALVIRIO.SCADA.EventBus.Interface
{
    /// <summary>
    /// Data carried by a triggered event.
    /// </summary>
    public interface IEventData
    {
        DateTime TimeStamp { get; set; }
    }
}
