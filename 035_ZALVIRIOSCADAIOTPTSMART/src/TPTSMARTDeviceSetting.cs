/*
 * Holds the watched folder, backup folder, scan interval and backup retention days that the
 * TPTSMART device reads. ClassType always returns this type's name with its module name and
 * ignores assignments.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.TPTSMART
{
    public class TPTSMARTDeviceSetting : ProtocolConfig
    {
        public override string ClassType
        {
            get { return typeof(TPTSMARTDeviceSetting).FullName + "," + typeof(TPTSMARTDeviceSetting).Assembly.ManifestModule.Name; }
            set { }
        }
        public string FloderPath { get; set; }
        public string FloderPath_Bak { get; set; }
        public int ScanRate { get; set; } = 2000;
        public int LogSaveDays { get; set; } = 30;

    }

}
