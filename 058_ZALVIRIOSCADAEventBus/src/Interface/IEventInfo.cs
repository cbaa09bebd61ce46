/*
 * Event description shared by registrations and subscriptions. EventInfo equality ignores the
 * display and filter fields.
 */
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.EventBus.Interface
{
    public interface IEventInfo
    {
        string ModuleName { get; set; }
        string DisplayModuleName { get; set; }
        string EventName { get; set; }
        string EventSource { get; set; }

        string FilterType { get; set; }
        string FilterDevType { get; set; }

        List<Type> SourceType { get; set; }
    }
}
