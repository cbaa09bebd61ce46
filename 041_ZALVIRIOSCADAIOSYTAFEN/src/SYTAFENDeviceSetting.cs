/*
 * Holds the UDP target address and the per-tag poll delay that SYTAFENDevice reads after casting
 * its ProtocolConfig.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.SYTAFEN
{
    public class SYTAFENDeviceSetting : ProtocolConfig
    {
        public override string ClassType
        {
            get
            {
                // Returns the type's full name plus its module file name; the setter ignores
                // assigned values.
                return typeof(SYTAFENDeviceSetting).FullName + "," + typeof(SYTAFENDeviceSetting).Assembly.ManifestModule.Name;
            }
            set
            {

            }
        }


        /// <summary>
        /// IP
        /// </summary>
        public string IP { get; set; } = "127.0.0.1";

        /// <summary>
        /// 端口
        /// </summary>
        public string Port { get; set; } = "502";

        /// <summary>
        /// 扫描频率(毫秒)
        /// </summary>
        public int ScanRate { get; set; } = 2000;
    }
}
