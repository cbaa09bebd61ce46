/*
 * Holds the DL/T 645 settings for one device: the meter address that DLT645Device puts in requests
 * and matches replies against.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.DLT645
{
    public class DLT645Config : ProtocolConfig
    {
        public override string ClassType { get => typeof(DLT645Config).FullName + "," + typeof(DLT645Config).Assembly.ManifestModule.Name; set { } }
        /// <summary>
        /// 电表地址
        /// </summary>
        public string MeterAddress { get; set; }
    }
}
