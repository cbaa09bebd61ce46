using System.IO;
using System.Threading;

namespace ZALVIRIO.SCADA.Tests
{
    /// <summary>
    /// The Gateway agent's ports (7668, 7669, 7673) are fixed by its code, and two test projects start an
    /// agent on them (Gateway.Tests in-process, Start.Tests as the listener process). Whichever holds this
    /// lock has the ports; FileShare.None is a lock between processes.
    /// </summary>
    public static class AgentPorts
    {
        public static FileStream Hold()
        {
            while (true)
            {
                try { return new FileStream(Path.Combine(Path.GetTempPath(), "mellaria-agent-ports.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
                catch (IOException) { Thread.Sleep(200); }
            }
        }
    }
}
