/*
 * Pairs a Linux port number with its LinuxComType value.
 */
namespace ZALVIRIO.SCADA.IOCore.Channel.Serial
{
    public class LinuxCom
    {
        public int LinuxPort { get; set; }
        public LinuxComType LinuxComType { get; set; }
    }
}
