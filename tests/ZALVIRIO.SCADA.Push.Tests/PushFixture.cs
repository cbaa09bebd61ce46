using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ZALVIRIO.SCADA.Push.Tests
{
    /// <summary>
    /// The push drivers' tag entries, listening channel and machine connection; the project, device and
    /// channels are the shared DriverProjectFixture's.
    /// </summary>
    internal static class PushFixture
    {
        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static JObject IoTag(string name, string classType, string register, string regNo, string dataType, string exAddress = null, string rwMode = "ReadWrite")
        {
            var tag = IoTagJson(name, classType, register, regNo, dataType, rwMode, exAddress: exAddress);
            tag["ReadWriteMode"] = "ReadWrite";
            return tag;
        }

        /// <summary>The driver listens on 127.0.0.1:port (NetConfig Role: the remote is the client).</summary>
        public static JObject ListenChannel(int port) => new JObject
        {
            ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.Net.NetChannel,ZALVIRIO.SCADA.IOCore.dll",
            ["Name"] = "Net1",
            ["LocalConfig"] = new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.Net.NetConfig,ZALVIRIO.SCADA.IOCore.dll",
                ["Ip"] = "127.0.0.1", ["Port"] = port, ["ProtocolType"] = "Tcp", ["Role"] = "Server"
            },
            ["RemoteConfig"] = new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.Net.NetConfig,ZALVIRIO.SCADA.IOCore.dll",
                ["Ip"] = "127.0.0.1", ["Port"] = 0, ["ProtocolType"] = "Tcp", ["Role"] = "Client"
            }
        };

        /// <summary>Connects as the machine once the driver listens on 127.0.0.1:port.</summary>
        public static TcpClient ConnectMachine(int port)
        {
            TcpClient client = null;
            Assert.True(WaitFor(() =>
            {
                client = new TcpClient();
                try { client.Connect(IPAddress.Loopback, port); return true; }
                catch (SocketException) { client.Dispose(); return false; }
            }));
            return client;
        }
    }
}
