/*
 * Holds the settings for one EUROMAP 63 connection on top of the shared protocol configuration.
 * These are the data file pattern, the share folder, the cycle time, an alarm flag and a session
 * id.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.EUROMAP63
{
    public class EUROMAP63Config : ProtocolConfig
    {
        public string DataFileType { get; set; } = "*.dat";
        public string ShareFolder { get; set; }
        public int CycleTime { get; set; } = 10;
        public bool IsAlarm { get; set; }
        public override string ClassType 
        { 
            // Computed from the full type name, a comma and the module file name. Assignments are
            // discarded.
            get =>
                       typeof(EUROMAP63Config).FullName + "," +
                       typeof(EUROMAP63Config).Assembly.ManifestModule.Name;
            set
            {
            }
        }
        public int SessionID { get; set; }

        public EUROMAP63Config()
        {
          
        }

        public override string ToString()
        {
            // SessionID is left out. A fresh instance with no share folder prints
            // "*.dat,,10,False".
            return $"{DataFileType},{ShareFolder},{CycleTime},{IsAlarm}";
        }
    }
}
