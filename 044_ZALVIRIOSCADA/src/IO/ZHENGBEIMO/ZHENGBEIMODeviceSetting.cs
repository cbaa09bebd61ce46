using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.ZHENGBEIMO
{
    /// <summary>
    /// 配置
    /// </summary>
    public class ZHENGBEIMODeviceSetting : ProtocolConfig
    {
        /// <summary>
        /// 类型名称
        /// </summary>
        public override string ClassType
        {
            // Type name plus module name lets the host recreate this setting class from stored
            // configuration.
            get { return typeof(ZHENGBEIMODeviceSetting).FullName + "," + typeof(ZHENGBEIMODeviceSetting).Assembly.ManifestModule.Name; }
            set { }
        }
        /// <summary>
        /// 正膜
        /// </summary>
        public string ZhengFloderPath { get; set; }
        /// <summary>
        /// 背膜
        /// </summary>
        public string BeiFloderPath { get; set; }

        /// <summary>
        /// 文件夹扫描频率
        /// </summary>
        public int ScanRate { get; set; } = 5;
    }
}
