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

namespace ZALVIRIO.SCADA.Meters.Tests
{
    /// <summary>
    /// Runs a copy of the test project with one device in Modules/IOLink.scfg as the runner does:
    /// working directory at the program's files, ServerHost.LoadProject, Init, Start.
    /// </summary>
    internal static class MetersFixture
    {
        public static IProject Start(JObject device)
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var dir = Path.Combine(Path.GetTempPath(), "metertest-" + Guid.NewGuid().ToString("N"));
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

        public static ushort Quality(IProject project, string fullName) => ((ITag)project.Objects[fullName]).QualityStamp;

        public static double D(object value) => Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);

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
            try
            {
                return condition();
            }
            catch (Exception)
            {
                return false;
            }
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

        public static JObject IoTag(string name, string classType, string register, string regNo, string exAddress = null)
        {
            return new JObject
            {
                ["ClassType"] = classType,
                ["Name"] = name,
                ["TagType"] = "IO",
                ["ReadWriteMode"] = "ReadOnly",
                ["MinValue"] = -1000000,
                ["MaxValue"] = 1000000,
                ["Address"] = new JObject
                {
                    ["Register"] = register,
                    ["RegNo"] = regNo,
                    ["ExAddress"] = exAddress,
                    ["RwMode"] = "ReadOnly",
                    ["Length"] = 1,
                    ["Cycle"] = 200
                }
            };
        }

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

        public static JObject VirtualChannel() => new JObject
        {
            ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.VirtualChannel,ZALVIRIO.SCADA.IOCore.dll",
            ["Name"] = "Virtual1"
        };
    }

    /// <summary>
    /// A fake instrument on 127.0.0.1: FrameLength tells how many bytes at the start of the received
    /// bytes make one request (0: not complete yet), Reply gives the answer (null: none). Send pushes
    /// bytes to every connected client.
    /// </summary>
    internal sealed class TcpPeer : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<Socket> _clients = new List<Socket>();
        public Func<List<byte>, int> FrameLength = buffer => 0;
        public Func<byte[], byte[]> Reply = request => null;
        public readonly List<byte[]> Requests = new List<byte[]>();

        public TcpPeer()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public int Clients
        {
            get { lock (_clients) return _clients.Count(c => c.Connected); }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var client = _listener.AcceptSocket();
                    lock (_clients) _clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
            }
        }

        private void Serve(Socket client)
        {
            var buffer = new List<byte>();
            var chunk = new byte[1024];
            try
            {
                int n;
                while ((n = client.Receive(chunk)) > 0)
                {
                    buffer.AddRange(chunk.Take(n));
                    int length;
                    while (buffer.Count > 0 && (length = FrameLength(buffer)) > 0)
                    {
                        var request = buffer.Take(length).ToArray();
                        buffer.RemoveRange(0, length);
                        lock (Requests) Requests.Add(request);
                        var reply = Reply(request);
                        if (reply != null)
                            client.Send(reply);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void Send(byte[] data)
        {
            lock (_clients)
                foreach (var c in _clients.Where(c => c.Connected))
                    c.Send(data);
        }

        /// <summary>Length up to and including the first byte equal to end.</summary>
        public static int UpTo(List<byte> buffer, byte end)
        {
            var i = buffer.IndexOf(end);
            return i < 0 ? 0 : i + 1;
        }

        public void Dispose()
        {
            _listener.Stop();
            lock (_clients) _clients.ForEach(c => c.Dispose());
        }
    }
}
