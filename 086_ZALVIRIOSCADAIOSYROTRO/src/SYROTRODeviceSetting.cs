using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.SYROTRO
{
    /// <inheritdoc />
    public class SYROTRODeviceSetting : ProtocolConfig
    {
        /// <inheritdoc />
        public override string ClassType { get => typeof(SYROTRODeviceSetting).FullName + "," + typeof(SYROTRODeviceSetting).Assembly.ManifestModule.Name; set { } }

        /// <summary>
        /// 文件夹路径
        /// </summary>
        public string FloderPath { get; set; }

        /// <summary>
        /// 设备状态XML文件路径
        /// </summary>
        public string EquStatusFloderPath { get; set; }

        /// <summary>
        /// 备份文件夹路径
        /// </summary>
        public string FloderPath_Bak { get; set; }

        /// <summary>
        /// 扫描频率
        /// </summary>
        public int ScanRate { get; set; } = 2000;

        /// <summary>
        /// 展示多少天文件
        /// </summary>
        public int LogSaveDays { get; set; } = 30;
    }
}
