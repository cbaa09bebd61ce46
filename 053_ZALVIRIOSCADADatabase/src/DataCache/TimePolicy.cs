using System;

namespace ZALVIRIO.SCADA.Database.DataCache
{
    /// <summary>
    /// A time window that expires once its span has passed since the last activity.
    /// </summary>
    public class TimePolicy
    {
        private readonly TimeSpan _span;
        private DateTime _lastActivityTime;

        public TimePolicy(TimeSpan span)
        {
            _span = span;
            _lastActivityTime = DateTime.Now;
        }

        public bool IsExpire()
        {
            return DateTime.Now - _lastActivityTime >= _span;
        }

        public void RefreshActivityTime(DateTime time)
        {
            _lastActivityTime = time;
        }
    }
}
