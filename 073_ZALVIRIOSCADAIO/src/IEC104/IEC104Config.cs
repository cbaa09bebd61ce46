/*
 * Holds the TCP address and port (default 2404) that IEC104Device connects to.
 */
using ZALVIRIO.SCADA.IOCore.Device;
using System.Xml.Serialization;

namespace ZALVIRIO.SCADA.IO.IEC104
{
    /// <summary>
    /// IEC104配置
    /// </summary>
    public class IEC104Config : ProtocolConfig
    {
        /// <summary>
        /// The setter ignores assigned values; the getter returns this type's full name and its
        /// module file name.
        /// </summary>
        public override string ClassType { get => typeof(IEC104Config).FullName + "," + typeof(IEC104Config).Assembly.ManifestModule.Name; set { } }
        /// <summary>
        /// IP地址
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; set; } = 2404;
    }
}
