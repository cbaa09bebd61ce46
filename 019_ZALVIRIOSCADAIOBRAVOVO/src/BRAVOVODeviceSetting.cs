/*
 * Holds the device settings: the CSV source folder, the backup folder, the scan delay in
 * milliseconds and the days that backups are kept.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.BRAVOVO
{
    public class BRAVOVODeviceSetting : ProtocolConfig
    {
        /// <summary>
        /// The getter always returns the full type name plus the assembly module name, and the
        /// setter ignores assigned values.
        /// </summary>
        public override string ClassType { get => typeof(BRAVOVODeviceSetting).FullName + "," + typeof(BRAVOVODeviceSetting).Assembly.ManifestModule.Name; set { } }

        public string FloderPath { get; set; }
        public string FloderPath_Bak { get; set; }
        public int ScanRate { get; set; } = 2000;

        public int LogSaveDays { get; set; } = 30;


    }

}
