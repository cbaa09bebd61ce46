/*
 * Holds the watched and backup folder paths, the scan interval in milliseconds (2000 by default)
 * and the backup retention in days (30 by default) that AOIV5000Device reads.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.AOIV5000
{
    public class AOIV5000DeviceSetting : ProtocolConfig
    {
        public override string ClassType
        {
            // Returns the type's full name, a comma and the file name of the assembly's manifest
            // module; the setter discards any value.
            get => typeof(AOIV5000DeviceSetting).FullName + "," + typeof(AOIV5000DeviceSetting).Assembly.ManifestModule.Name;
            set { }
        }

        public string FloderPath { get; set; }
        public string FloderPath_Bak { get; set; }
        public int ScanRate { get; set; } = 2000;
        public int LogSaveDays { get; set; } = 30;
    }
}
