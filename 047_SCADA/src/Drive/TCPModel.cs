/*
 * Holds the settings for one network link: remote IP address and port, a local port, a
 * send/receive timeout and a minimum gap between sends. Only IPAddress raises a change
 * notification, and only when the new value differs from the current one.
 */
namespace SCADA.Drive
{
    public class TCPModel : BaseNotifyPropertyChanged
    {
        private string _IPAddress = null;

        /// <summary>
        /// IP地址
        /// </summary>
        public string IPAddress
        {
            get => _IPAddress;
            set
            {
                if (value != _IPAddress)
                {
                    _IPAddress = value;
                    OnPropertyChanged(nameof(IPAddress));
                }
            }
        }

        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; set; } = 0;

        /// <summary>
        /// 本地端口 为udp的时候有用
        /// </summary>
        public int LocalPort { get; set; } = 0;

        public override string ToString()
        {
            // With IPAddress "host", Port 502 and the default timings this gives
            // "host:502[500:0]"; LocalPort is not included.
            return $"{IPAddress}:{Port}[{TimeOut}:{MinInterval}]";
        }

        /// <summary>
        /// 收发超时时间
        /// </summary>
        public int TimeOut { get; set; } = 500;

        /// <summary>
        /// 最小发送间隔
        /// </summary>
        public int MinInterval { get; set; } = 0;
    }
}
