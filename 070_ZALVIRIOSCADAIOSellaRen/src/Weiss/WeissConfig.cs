/*
 * Holds the host and port for a PLC connection, which ToString formats as host:port; for example,
 * host plc1 and port 502 give plc1:502.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.SellaRen.Weiss
{
    public class WeissConfig : PlcProtocolConfig
    {
        public override string ClassType
        {
            get { return typeof(WeissConfig).FullName + "," + typeof(WeissConfig).Assembly.ManifestModule.Name; }
            set { }
        }

        public string HostIp { get; set; }

        public int Port { get; set; }

        public override string ToString()
        {
            return $"{HostIp}:{Port}";
        }
    }
}
