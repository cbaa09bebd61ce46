/*
 * Tracks the retry budget of one program. Count is the number of reruns allowed and a private
 * counter records how many have been done; Start and Stop reset that counter to zero. CanExcute
 * compares the two values and Excute increments the counter.
 */
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Program.ScriptsRule;

namespace ZALVIRIO.SCADA.Program
{
    public class RetryStrategy : BaseObject, IRetry
    {
        public bool Enabled { get; set; }

        private int _Count = 0;
        public int Count
        {
            get => _Count;
            set
            {
                // Negative values are ignored and the old count is kept. A count of 0 means
                // CanExcute never returns true.
                if (value < 0)
                    return;
                if (_Count != value)
                {
                    _Count = value;
                }
            }
        }
        private int _count;

        public int RetryCount => _count;

        public bool CanExcute()
        {
            if (!Enabled)
                return false;
            if (_count < Count)
                return true;
            return false;
        }

        public void Excute()
        {
            _count += 1;
        }

        private int _Interval = 3000;
        public int Interval
        {
            get => _Interval;
            set
            {
                // Values below 1000 ms are ignored, so the default 3000 or the last valid value
                // remains.
                if (value < 1000)
                    return;
                if (_Interval != value)
                {
                    _Interval = value;
                }
            }
        }


        public string LogScript { get; set; }

        public string StuffScript { get; set; }

        public void Start()
        {
            _count = 0;
        }

        public void Stop()
        {
            _count = 0;
        }

        /// <summary>
        /// Copies the settings to another retry object, but not the run counter.
        /// </summary>
        public void Clone(IRetry retry)
        {
            retry.Enabled = Enabled;
            retry.Interval = Interval;
            retry.LogScript = LogScript;
            retry.StuffScript = StuffScript;
            retry.Count = Count;
        }
    }
}
