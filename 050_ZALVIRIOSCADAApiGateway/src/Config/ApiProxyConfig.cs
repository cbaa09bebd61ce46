/*
 * Proxy settings added to the shared enable, IP and port fields. The numeric setters drop invalid
 * values without error, so the previous value or the default stays in place.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Config
{
    public class ApiProxyConfig : BaseConfig
    {
        /// <summary>
        /// Stays 0 until a positive value is assigned.
        /// </summary>
        private int _timeout;
        private int _retryInterval = 3000;
        private int _retryCount;

        public int Timeout
        {
            get { return _timeout; }
            set
            {
                if (value != _timeout && value > 0)
                {
                    _timeout = value;
                }
            }
        }

        public int RetryInterval
        {
            get { return _retryInterval; }
            set
            {
                if (value != _retryInterval && value > 0)
                {
                    _retryInterval = value;
                }
            }
        }

        public int RetryCount
        {
            get { return _retryCount; }
            set
            {
                // Zero is accepted here, while Timeout and RetryInterval must be positive.
                if (value != _retryCount && value >= 0)
                {
                    _retryCount = value;
                }
            }
        }

        public string Formatter { get; set; } = "Json";
    }
}
