/*
 * Settings shared by file-reading devices: data, state and history file locations, a scan period
 * in milliseconds, a log expiry in days, and the work mode that chooses between incremental and
 * whole-file reading.
 */
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.IOCore.Device
{
    public abstract class FileAnalysisConfig : ProtocolConfig
    {
        public FileConfig DataFileConfig { get; set; } = new FileConfig();
        public FileConfig StateFileConfig { get; set; } = new FileConfig();
        public FileConfig HistoryFileConfig { get; set; } = new FileConfig();
        public int ReadCycle { get; set; } = 2000;
        public int LogExpireDay { get; set; } = 30;
        public WorkModel WorkModel { get; set; }
    }
}
