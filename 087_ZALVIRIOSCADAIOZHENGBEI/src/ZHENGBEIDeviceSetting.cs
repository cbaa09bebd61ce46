/*
 * Protocol settings for the device: the front and back inspection root folders and the scan
 * interval in seconds, which defaults to 5.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.ZHENGBEI
{
    /// <summary>
    /// ZHENGBEIDeviceSetting
    /// </summary>
    public class ZHENGBEIDeviceSetting : ProtocolConfig
    {
        public override string ClassType
        {
            get
            {
                return typeof(ZHENGBEIDeviceSetting).FullName + "," + typeof(ZHENGBEIDeviceSetting).Assembly.ManifestModule.Name;
            }
            // Assigned values are ignored, so ClassType always reports this type's full name and
            // module name.
            set { }
        }

        public string ZhengFloderPath { get; set; }
        public string BeiFloderPath { get; set; }
        /// <summary>
        /// 扫描频率
        /// </summary>
        public int ScanRate { get; set; } = 5;
    }
}
