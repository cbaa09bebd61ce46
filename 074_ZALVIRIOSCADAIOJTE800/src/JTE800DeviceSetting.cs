/*
 * Configuration for the JTE800 device: the folder it watches, its backup folder, the poll interval
 * in milliseconds and the backup retention in days.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.JTE800
{
    public class JTE800DeviceSetting : ProtocolConfig
    {
        public override string ClassType { get => typeof(JTE800DeviceSetting).FullName + "," + typeof(JTE800DeviceSetting).Assembly.ManifestModule.Name; set { } }


        public string FloderPath { get; set; }


        public string FloderPath_Bak { get; set; }

        public int ScanRate { get; set; } = 2000;

        public int LogSaveDays { get; set; } = 30;
    }
}
