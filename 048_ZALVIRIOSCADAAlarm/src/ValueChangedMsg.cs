using System;

namespace ZALVIRIO.SCADA.Alarm
{
    /// <summary>
    /// A value of an alarm's tag queued for the rule check: the new and old value, the tag's time
    /// of this change and the time of the change before it.
    /// </summary>
    public class ValueChangedMsg
    {
        public object Value { get; }
        public object OldValue { get; }
        public DateTime TriggerTime { get; }
        public DateTime LastTriggerTime { get; }

        /// <summary>
        /// A recheck of the present value: both times are MinValue, as when AlarmItem re-queues a
        /// value, so it carries no new sample.
        /// </summary>
        public ValueChangedMsg(object value, object oldValue)
            : this(value, oldValue, DateTime.MinValue, DateTime.MinValue)
        {
        }

        public ValueChangedMsg(object value, object oldValue, DateTime triggerTime, DateTime lastTriggerTime)
        {
            Value = value;
            OldValue = oldValue;
            TriggerTime = triggerTime;
            LastTriggerTime = lastTriggerTime;
        }
    }
}
