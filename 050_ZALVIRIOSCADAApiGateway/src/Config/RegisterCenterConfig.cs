/*
 * Registration center settings: a connection timeout plus session, wait time and flags for
 * checking, registering and pinging.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Config
{
    public class RegisterCenterConfig : BaseConfig
    {
        private int _timeout = 5000;

        public int Timeout
        {
            get { return _timeout; }
            set
            {
                // Only positive values replace the 5000 default; zero or a negative value is
                // ignored.
                if (value != _timeout && value > 0)
                {
                    _timeout = value;
                }
            }
        }

        public int Session { get; set; }

        public int WaitTime { get; set; } = 0;

        public bool Check { get; set; } = true;

        public bool IsRegister { get; set; } = true;

        public bool NeedPing { get; set; } = true;
    }
}
