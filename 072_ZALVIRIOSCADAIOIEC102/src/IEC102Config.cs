/*
 * Holds the TCP endpoint the IEC102 device connects to: a server IP address and a port that
 * defaults to 2404. It reports its type as full name plus module name.
 */
namespace ZALVIRIO.SCADA.IO.IEC102
{
    public class IEC102Config : IOCore.Device.ProtocolConfig
    {
        public override string ClassType
        {
            get
            {
                return typeof(IEC102Config).FullName + "," + typeof(IEC102Config).Assembly.ManifestModule.Name;
            }
            set
            { }
        }

        /// <summary>
        /// 服务器Ip
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// 服务器接口
        /// </summary>
        public int Port { get; set; } = 2404;
    }
}
