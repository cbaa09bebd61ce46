using System;

namespace ZALVIRIO.SCADA.Common.Diapatcher
{
    /// <summary>
    /// One value a dispatcher hands to its action: the tag, its value, stamps and the trigger time.
    /// </summary>
    public class DispatchValue
    {
        public string TagPath { get; set; }
        public object Vale { get; set; }
        public DateTime TriggerTime { get; set; }
        public DateTime TimeStamp { get; set; }
        public ushort QualityStamp { get; set; }
        public bool IsStateRecord { get; set; }
    }
}
