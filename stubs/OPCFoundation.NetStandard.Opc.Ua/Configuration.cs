// Stand-in for Opc.Ua.Configuration of OPCFoundation.NetStandard.Opc.Ua: the application that
// starts a server on its base address.
using Opc.Ua.Server;

namespace Opc.Ua.Configuration
{
    public enum ApplicationType { Server = 0, Client = 1, ClientAndServer = 2 }

    public class ApplicationInstance
    {
        public string ApplicationName { get; set; }
        public ApplicationType ApplicationType { get; set; }
        public StandardServer Server { get; private set; }

        public void Start(StandardServer server, string baseAddress)
        {
            server.Start(baseAddress);
            Server = server;
        }

        public void Stop()
        {
            Server?.Stop();
            Server = null;
        }
    }
}
