/*
 * Holds the folder paths GKGPrinterDevice uses, the delay between scans and how long backup files
 * are kept.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.GKGPrinter
{

    public class GKGPrinterDeviceSetting : ProtocolConfig
    {

        public override string ClassType
        {
            get
            {
                // The setter ignores assigned values.
                return typeof(GKGPrinterDeviceSetting).FullName + "," + typeof(GKGPrinterDeviceSetting).Assembly.ManifestModule.Name;
            }
            set
            {
            }
        }
        /// <summary>
        /// 文件夹路径
        /// </summary>
        public string FloderPath { get; set; }
        /// <summary>
        /// 备份文件夹路径
        /// </summary>
        public string FloderPath_Bak { get; set; }

        /// <summary>
        /// 扫描频率 ms
        /// </summary>
        public int ScanRate { get; set; } = 2000;
        public int LogSaveDays { get; set; } = 30;
    }

}
