/*
 * Gives the protocol config a ClassType built from its full name and module name, as the device
 * does; setting it does nothing.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    public class BrilaNixNXTHostInterfaceDeviceConfig : PlcProtocolConfig
    {
        public override string ClassType { get => typeof(BrilaNixNXTHostInterfaceDeviceConfig).FullName + "," + typeof(BrilaNixNXTHostInterfaceDeviceConfig).Assembly.ManifestModule.Name; set { } }
    }
}
