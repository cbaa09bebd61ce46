using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.Push.Tests
{
    /// <summary>
    /// Runs a copy of the test project with one device in Modules/IOLink.scfg as the runner does:
    /// working directory at the program's files, ServerHost.LoadProject, Init, Start.
    /// </summary>
    internal static class PushFixture
    {
        public static IProject Start(JObject device)
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var dir = Path.Combine(Path.GetTempPath(), "pushtest-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(dir, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            var ioLinkFile = Path.Combine(dir, "Modules", "IOLink.scfg");
            var ioLink = JObject.Parse(File.ReadAllText(ioLinkFile));
            ((JArray)ioLink["Devices"]).Add(device);
            File.WriteAllText(ioLinkFile, ioLink.ToString());

            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            var project = host.LoadProject(Path.Combine(dir, "IO.sproj"));
            Assert.NotNull(project);
            project.Init();
            Assert.True(project.Start());
            return project;
        }

        public static IOCommand Io(IProject project) => (IOCommand)project.Objects["IOCommand"];

        public static bool WaitFor(Func<bool> condition, int ms = 8000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                try
                {
                    if (condition())
                        return true;
                }
                catch (Exception)
                {
                }
                Thread.Sleep(50);
            }
            return false;
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static JObject Device(string classType, string deviceType, string name, JObject protocolConfig, JObject channel, params JObject[] tags)
        {
            return new JObject
            {
                ["ClassType"] = classType,
                ["Name"] = name,
                ["DeviceType"] = deviceType,
                ["DeviceGroupName"] = "IO",
                ["Enable"] = true,
                ["CommandInterval"] = 30,
                ["Timeout"] = 500,
                ["DelayTime"] = 0,
                ["ReadWriteMode"] = "ReadWrite",
                ["ProtocolConfig"] = protocolConfig,
                ["Channels"] = new JArray(channel),
                ["IoTags"] = new JArray(tags),
                ["FaultConfig"] = new JObject { ["RetryInterval"] = 1 }
            };
        }

        public static JObject IoTag(string name, string classType, string register, string regNo, string dataType, string exAddress = null, string rwMode = "ReadWrite")
        {
            return new JObject
            {
                ["ClassType"] = classType,
                ["Name"] = name,
                ["TagType"] = "IO",
                ["ReadWriteMode"] = "ReadWrite",
                ["Address"] = new JObject
                {
                    ["Register"] = register,
                    ["RegNo"] = regNo,
                    ["DataType"] = dataType,
                    ["ExAddress"] = exAddress,
                    ["RwMode"] = rwMode,
                    ["Length"] = 1,
                    ["Cycle"] = 200
                }
            };
        }

        public static JObject VirtualChannel() => new JObject
        {
            ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.VirtualChannel,ZALVIRIO.SCADA.IOCore.dll",
            ["Name"] = "VirtualChannel1"
        };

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

        /// <summary>The driver is the TCP client of a peer listening on 127.0.0.1:port.</summary>
        public static JObject TcpChannel(int port) => new JObject
        {
            ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.Net.NetChannel,ZALVIRIO.SCADA.IOCore.dll",
            ["Name"] = "Net1",
            ["RemoteConfig"] = new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.Net.NetConfig,ZALVIRIO.SCADA.IOCore.dll",
                ["Ip"] = "127.0.0.1",
                ["Port"] = port,
                ["ProtocolType"] = "Tcp",
                ["Role"] = "Server"
            }
        };
    }
}
