/*
 * Holds the settings ICTSimbaDevice reads: watched folder, backup folder, retention days for
 * backups and scan delay in milliseconds; ClassType ignores assignments.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.ICTSimba
{
    public class ICTSimbaDeviceSetting : ProtocolConfig
    {
        public override string ClassType
        {
            get
            {
                return typeof(ICTSimbaDeviceSetting).FullName + "," + typeof(ICTSimbaDeviceSetting).Assembly.ManifestModule.Name;
            }
            set
            {
            }
        }

        public string FloderPath { get; set; }

        public string FloderPath_Bak { get; set; }

        public int LogSaveDays { get; set; } = 30;

        public int ScanRate { get; set; } = 2000;
    }

}
