/*
 * Health check settings whose interval and timeout setters drop out-of-range values and keep the
 * previous value or the default.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Config
{
    public class HealCheckConfig:BaseConfig
    {
        private int _interval = 10000;
        private int _timeout = 30000;

        public int Interval
        {
            get { return _interval; }
            set
            {
                // Accepts 100 to 30000 inclusive; for example, 50 or 40000 leaves the interval
                // unchanged.
                if (value != _interval && value >= 100 && !(value > 30000))
                {
                    _interval = value;
                }
            }
        }

        public int Timeout
        {
            get { return _timeout; }
            set
            {
                // The upper bound is exclusive: 29999 is accepted, but any new value from 30000 up
                // is ignored.
                if (value != _timeout && value >= 1000 && value < 30000)
                {
                    _timeout = value;
                }
            }
        }

        public int RetriesCount { get; set; } = 3;
    }
}
