/*
 * Connection settings for the device: Server names the subscription-manager host, and LocalPort is
 * the local port where event callbacks arrive.
 */
using ZALVIRIO.SCADA.IO.SMT;

namespace ZALVIRIO.SCADA.IO.CYRETIX.OIB
{
	public class OIBServerConfig : SMTConfig
	{
		public override string ClassType { get => typeof(OIBServerConfig).FullName + "," + typeof(OIBServerConfig).Assembly.ManifestModule.Name; set { } }
		public string Server { get; set; }
		public int LocalPort { get; set; }
	}
}
