/*
 * Holds the address of the CDT source, and ClassType reports this type plus its assembly module
 * name.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.CDT
{
    public class CDTConfig : ProtocolConfig
    {
        public override string ClassType { get => typeof(CDTConfig).FullName + "," + typeof(CDTConfig).Assembly.ManifestModule.Name; set { } }

        public string IpAddress { get; set; }

        /// <summary>
        /// The TCP port defaults to 2404 unless the configuration sets another.
        /// </summary>
        public int Port { get; set; } = 2404;
    }
}
