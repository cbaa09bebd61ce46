using System;

namespace ZALVIRIO.SCADA.Common.Diapatcher
{
    /// <summary>
    /// When a tag's value is dispatched: on change (beyond DeadZone), every Interval ms
    /// (aligned to AbsTime when IsUseAbsTime), or both.
    /// </summary>
    public class DispatcherSetting
    {
        public DispatcherPattern DispatcherPattern { get; set; } = DispatcherPattern.Changed;
        public int Interval { get; set; } = 1000;
        public double DeadZone { get; set; }
        public bool IsUseAbsTime { get; set; }
        public DateTime AbsTime { get; set; }
    }
}
