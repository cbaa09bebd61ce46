/*
 * Protocol settings for an MC device, adding the MCFormats framing choice to the inherited PLC
 * settings.
 */
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.IOCore.Device;
using System.Reflection;

namespace ZALVIRIO.SCADA.IO.MC
{
    public class MCConfig : PlcProtocolConfig
    {
        public override string ClassType { get { return typeof(MCConfig).FullName + "," + typeof(MCConfig).Assembly.ManifestModule.Name; } set { } }

        /// <summary>
        /// mc协议的封包格式
        /// </summary>
        public MCFormats MCFormats { get; set; }

        public override string ToString()
        {
            // MCFormats is not part of this text.
            return string.Format("{0},{1},{2}", DeviceNo, StringFormat, MaxPackageLength);
        }
    }
}
