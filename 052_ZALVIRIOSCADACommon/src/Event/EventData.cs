using System;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.EventBus.Interface;

namespace ZALVIRIO.SCADA.Common.Event
{
    /// <summary>
    /// Event data stamped with the time it was created.
    /// </summary>
    public class BaseEventData : IEventData
    {
        public DateTime TimeStamp { get; set; } = DateTime.Now;
    }

    /// <summary>
    /// Event data with no content of its own.
    /// </summary>
    public class EventData : BaseEventData
    {
    }

    /// <summary>
    /// Event data naming the object that raised it.
    /// </summary>
    public class EventArg : BaseEventData
    {
        public string FullName { get; set; }
    }

    /// <summary>
    /// A value change of the object named by FullName.
    /// </summary>
    public class EventValueArg : EventArg
    {
        public object Value { get; set; }
        public object OldValue { get; set; }
        public string ValueType { get; set; }
    }

    /// <summary>
    /// An alarm raised, recovered or acknowledged on the object named by FullName.
    /// </summary>
    public class AlarmEventArg : EventArg
    {
        public ZALVIRIO.SCADA.Common.Interfaces.ITimeData AlarmRecord { get; set; }
    }

    /// <summary>
    /// Event data that carries its own content as a string.
    /// </summary>
    public class CustomEnventArg : BaseEventData
    {
        public string ObjData { get; set; }
    }

    /// <summary>
    /// Lets through the events of one object (by FullName); an empty FullName lets every event
    /// through.
    /// </summary>
    public class BaseEventArgsFilter : IEventArgsFilter
    {
        public string FullName { get; set; }

        public virtual bool ArgsFilter(IEventData eventData)
        {
            return string.IsNullOrEmpty(FullName) || (eventData is EventArg arg && arg.FullName == FullName);
        }

        public virtual string GetFilterDisplay() => FullName ?? string.Empty;
    }
}
