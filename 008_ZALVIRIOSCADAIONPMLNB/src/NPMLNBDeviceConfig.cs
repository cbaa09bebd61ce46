/*
 * Configuration type for the device, whose ClassType is always derived from its type and module
 * names and ignores assignments.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.NPMLNB
{

    public class NPMLNBDeviceConfig : PlcProtocolConfig
    {
        /// <summary>
        /// 数据库记录的驱动类型
        /// </summary>
        public override string ClassType
        {
            get { return typeof(NPMLNBDeviceConfig).FullName + "," + typeof(NPMLNBDeviceConfig).Assembly.ManifestModule.Name; }
            set
            {

            }
        }
    }
}
