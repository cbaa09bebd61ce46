/*
 * Forces a full garbage collection at most once per interval, measured in seconds, whenever Check
 * is polled. Check follows the same pattern as the disk limit manager: a single-runner flag, a
 * stop flag and a last-run timestamp. So only one caller runs at a time, nothing runs after Stop,
 * and GC.Collect is called only once the interval has elapsed.
 */
using System;
using ZALVIRIO.SCADA.Database.Interfaces;

namespace ZALVIRIO.SCADA.Database.DataCache
{
    
    public class GccollectManager
    {
        public int Interval { get; private set; } = _defaultInterval;

        private readonly IDbLog _log;
        private object _lock = new object();
        private const int _defaultInterval = 5;
        private object _lockObj = new object();
        private int _isCheck;
        private bool _stopped;
        private DateTime _lastCheckTime;

        public GccollectManager(int interval, IDbLog log)
        {
            Interval = interval;
            _log = log;
        }

        private bool DoubleEqual(double a, double b)
        {
            return Math.Abs(a - b) < 0.0000001;
        }

        /// <summary>
        /// 是否正在执行检查。
        /// </summary>
        public bool IsChecking()
        {
            return _isCheck == 1;
        }

        public void Check()
        {
            try
            {
                if (System.Threading.Interlocked.CompareExchange(ref _isCheck, 1, 0) != 0)
                {
                    return;
                }

                // An Interval of exactly zero turns collection off completely.
                if (Interval == 0) { return; }

                // Smaller values are raised to 5 seconds: an Interval of 2 or -1 waits 5 seconds,
                // while 30 waits 30.
                var interval = Math.Max(_defaultInterval, Interval);
                //如果该判断器停止检查或者还没到达执行的时间
                if (_stopped || (DateTime.Now - _lastCheckTime).TotalSeconds < interval)
                {
                    return;
                }

                // Recorded before collecting, so an exception from GC.Collect still delays the
                // next attempt.
                _lastCheckTime = DateTime.Now;
                GC.Collect();
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
            }
            finally
            {
                _isCheck = 0;
            }
        }


        /// <summary>
        /// 该判断器将永久失效
        /// </summary>
        public void Stop()
        {
            _stopped = true;
        }
    }
}
