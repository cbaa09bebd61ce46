using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.CNC
{
    /// <summary>
    /// Settings shared by the CNC drivers: the controller's address, the pause between two scans of
    /// the drivers' own poll threads (ms) and the controller library version (Syntec picks its
    /// SyntecLib_{Version} folder by it).
    /// </summary>
    public abstract class CNCConfig : ProtocolConfig
    {
        public string IpAddress { get; set; } = "127.0.0.1";

        public int Port { get; set; }

        public int PollRate { get; set; } = 1000;

        public string Version { get; set; }
    }
}
