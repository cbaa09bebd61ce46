using System;
using System.Threading;

namespace ZALVIRIO.SCADA.Common.Diapatcher
{
    /// <summary>
    /// Calls back every interval ms at start + n * interval (no drift), on its own thread, from
    /// construction until Stop. A late callback skips the ticks it missed.
    /// </summary>
    public class PreciseTimer
    {
        private volatile bool _isRun = true;

        public PreciseTimer(int interval, DateTime start, Action<DateTime> callback)
        {
            var period = TimeSpan.FromMilliseconds(Math.Max(1, interval));
            new Thread(() =>
            {
                var next = start;
                while (_isRun)
                {
                    var now = DateTime.Now;
                    if (next > now)
                    {
                        Thread.Sleep(next - now);
                        continue;
                    }
                    var trigger = next;
                    while (next <= now)
                        next += period;
                    if (_isRun)
                        callback(trigger);
                }
            }) { IsBackground = true, Name = "PreciseTimer" }.Start();
        }

        public void Stop()
        {
            _isRun = false;
        }
    }
}
