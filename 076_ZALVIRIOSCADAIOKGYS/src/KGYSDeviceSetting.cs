/*
 * Holds the folders, scan interval and backup retention that KGYSDevice reads; ClassType reports
 * this type's full name and module name, and its setter ignores any value.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.KGYS
{

    public class KGYSDeviceSetting : ProtocolConfig
    {
        public override string ClassType
        {
            get
            {
                return typeof(KGYSDeviceSetting).FullName + "," + typeof(KGYSDeviceSetting).Assembly.ManifestModule.Name;
            }
            set
            {
            }
        }

        /// <summary>
        /// Milliseconds waited between folder scans.
        /// </summary>
        public int ScanRate { get; set; } = 2000;

        public int LogSaveDays { get; set; } = 30;
        public string FloderPath { get; set; }

        public string FloderPath_Bak { get; set; }
    }
}
