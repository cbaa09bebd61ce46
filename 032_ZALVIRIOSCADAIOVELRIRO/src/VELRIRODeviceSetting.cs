/*
 * Settings the VELRIRO device reads from ProtocolConfig: the JSON and backup folders, the picture
 * source and local folders, the FTP root and the JSON scan interval.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.VELRIRO
{
    public class VELRIRODeviceSetting : ProtocolConfig
    {
        /// <summary>
        /// Returns the full type name plus the module file name; writes are ignored.
        /// </summary>
        public override string ClassType { get => typeof(VELRIRODeviceSetting).FullName + "," + typeof(VELRIRODeviceSetting).Assembly.ManifestModule.Name; set { } }
        public int LogSaveDays { get; set; } = 30;
        public string FTPPath { get; set; }
        public string FloderPath { get; set; }
        /// <summary>
        /// Must differ from FloderPath; the device logs an error when both are equal.
        /// </summary>
        public string FloderPath_Bak { get; set; }
        public string PictureFloderPath { get; set; }
        public string PictureLocalPath { get; set; }
  
        /// <summary>
        /// (ms)
        /// </summary>
        public int ScanRate { get; set; } = 2000;
    }
}
