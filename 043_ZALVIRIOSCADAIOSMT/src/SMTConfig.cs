using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.SMT
{
    /// <summary>
    /// Settings shared by the line machines: the log files of FileAnalysisConfig plus the remote I/O
    /// module that stops or starts the line.
    /// </summary>
    public abstract class SMTConfig : FileAnalysisConfig
    {
        public RemoteIOConfig RemoteIOConfig { get; set; } = new RemoteIOConfig();

        public override string ToString()
        {
            return $"{DataFileConfig},{HistoryFileConfig},{RemoteIOConfig}";
        }
    }

    /// <summary>
    /// The remote I/O module (Modbus TCP, 045 RemoteIO) and the output channel that stops the line;
    /// IsReverse swaps set and reset.
    /// </summary>
    public class RemoteIOConfig
    {
        public bool IsEnable { get; set; }

        public string IpAddress { get; set; }

        public int IOChannel { get; set; }

        public bool IsReverse { get; set; }

        public override string ToString()
        {
            return IsEnable ? $"{IpAddress},{IOChannel},{IsReverse}" : "";
        }
    }
}
