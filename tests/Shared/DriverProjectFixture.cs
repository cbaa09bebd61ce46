// The part of the fixture every driver test project shares, compiled into each of them by
// <Compile Include="..\Shared\DriverProjectFixture.cs" Link="..."/>: a copy of the project's test
// project started as the runner does, the entries of Modules/IOLink.scfg, and the TCP listener a fake
// device on 127.0.0.1 answers from. Each project keeps its own fake devices and device specifics.
global using static ZALVIRIO.SCADA.Tests.DriverProjectFixture;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.Tests
{
    internal static class DriverProjectFixture
    {
        /// <summary>
        /// Runs a copy of the test project (the folder Project beside the tests, its one .sproj or the
        /// one named) as the runner does: working directory at the program's files, Modules/IOLink.scfg
        /// (or the module file named) as editModule leaves it, ServerHost.LoadProject, Init, Start.
        /// </summary>
        public static IProject StartProject(Action<JObject> editModule, string sproj = null, string moduleFile = "IOLink.scfg")
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var dir = Path.Combine(Path.GetTempPath(), "drvtest-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(dir, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            var moduleFilePath = Path.Combine(dir, "Modules", moduleFile);
            var module = JObject.Parse(File.ReadAllText(moduleFilePath));
            editModule(module);
            File.WriteAllText(moduleFilePath, module.ToString());

            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            var project = host.LoadProject(sproj == null ? Directory.GetFiles(dir, "*.sproj").Single() : Path.Combine(dir, sproj));
            Assert.NotNull(project);
            project.Init();
            Assert.True(project.Start());
            return project;
        }

        /// <summary>The test project with one device added to Modules/IOLink.scfg.</summary>
        public static IProject Start(JObject device, string sproj = null) => StartProject(ioLink => ((JArray)ioLink["Devices"]).Add(device), sproj);

        public static IOCommand Io(IProject project) => (IOCommand)project.Objects["IOCommand"];

        public static ushort Quality(IProject project, string fullName) => ((ITag)project.Objects[fullName]).QualityStamp;

        public static double D(object value) => Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);

        public static bool WaitFor(Func<bool> condition, int ms = 10000)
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
            try
            {
                return condition();
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>A device entry as the IO module saves it: polled every 30 ms, 500 ms timeout, one channel.</summary>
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
                ["Channels"] = channel == null ? new JArray() : new JArray(channel),
                ["IoTags"] = new JArray(tags),
                ["FaultConfig"] = new JObject { ["RetryInterval"] = 1 }
            };
        }

        /// <summary>An IO tag entry; a range, data type, bit number or extra address left null is left out.</summary>
        public static JObject IoTagJson(string name, string classType, string register, string regNo, string dataType,
            string rwMode = "ReadWrite", int? min = null, int? max = null, int length = 1, string bitNo = null,
            string exAddress = null, int cycle = 200, string tagType = "IO")
        {
            return WithoutNulls(new JObject
            {
                ["ClassType"] = classType,
                ["Name"] = name,
                ["TagType"] = tagType,
                ["ReadWriteMode"] = rwMode,
                ["MinValue"] = min,
                ["MaxValue"] = max,
                ["Address"] = WithoutNulls(new JObject
                {
                    ["Register"] = register,
                    ["RegNo"] = regNo,
                    ["BitNo"] = bitNo,
                    ["ExAddress"] = exAddress,
                    ["DataType"] = dataType,
                    ["RwMode"] = rwMode,
                    ["Length"] = length,
                    ["Cycle"] = cycle
                })
            });
        }

        private static JObject WithoutNulls(JObject json)
        {
            foreach (var empty in json.Properties().Where(p => p.Value is JValue { Value: null }).ToList())
                empty.Remove();
            return json;
        }

        /// <summary>The driver is the client of a peer on 127.0.0.1:port (NetConfig Role: the remote is the server).</summary>
        public static JObject NetChannel(int port, string protocol = "Tcp", int localPort = 0)
        {
            var channel = new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.Net.NetChannel,ZALVIRIO.SCADA.IOCore.dll",
                ["Name"] = "Net1",
                ["RemoteConfig"] = new JObject
                {
                    ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.Net.NetConfig,ZALVIRIO.SCADA.IOCore.dll",
                    ["Ip"] = "127.0.0.1",
                    ["Port"] = port,
                    ["ProtocolType"] = protocol,
                    ["Role"] = "Server"
                }
            };
            if (localPort != 0)
            {
                channel["LocalConfig"] = new JObject
                {
                    ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.Net.NetConfig,ZALVIRIO.SCADA.IOCore.dll",
                    ["Ip"] = "127.0.0.1",
                    ["Port"] = localPort,
                    ["ProtocolType"] = protocol,
                    ["Role"] = "Client"
                };
            }
            return channel;
        }

        public static JObject TcpChannel(int port) => NetChannel(port);

        public static JObject SerialChannel(string comPort) => new JObject
        {
            ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.Serial.SerialChannel,ZALVIRIO.SCADA.IOCore.dll",
            ["Name"] = "Serial1",
            ["LocalConfig"] = new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.Serial.SerialConfig,ZALVIRIO.SCADA.IOCore.dll",
                ["ComPort"] = comPort,
                ["BaudRate"] = 9600,
                ["Parity"] = "None",
                ["DataBits"] = 8,
                ["StopBits"] = "One",
                ["DtrEnable"] = false,
                ["RtsEnable"] = false
            }
        };

        public static JObject VirtualChannel() => new JObject
        {
            ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.VirtualChannel,ZALVIRIO.SCADA.IOCore.dll",
            ["Name"] = "VirtualChannel1"
        };
    }

    /// <summary>
    /// The TCP listener of a fake device on 127.0.0.1 at a port the system picks: each accepted client
    /// is handed to serve on its own thread (an exception ends that client's thread).
    /// </summary>
    internal sealed class LoopbackListener : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly List<Socket> Clients = new List<Socket>();

        public LoopbackListener(Action<Socket> serve)
        {
            _listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var client = _listener.AcceptSocket();
                        lock (Clients) Clients.Add(client);
                        new Thread(() =>
                        {
                            try
                            {
                                serve(client);
                            }
                            catch (Exception)
                            {
                            }
                        }) { IsBackground = true }.Start();
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public static bool ReadExactly(Socket s, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = s.Receive(buffer, read, buffer.Length - read, SocketFlags.None);
                if (n == 0) return false;
                read += n;
            }
            return true;
        }

        public void Dispose()
        {
            _listener.Stop();
            lock (Clients) Clients.ForEach(c => c.Dispose());
        }
    }
}
