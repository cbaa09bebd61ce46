using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.OtherPlc.Tests
{
    /// <summary>
    /// Runs a copy of the test project with one device in Modules/IOLink.scfg as the runner does:
    /// working directory at the program's files, ServerHost.LoadProject, Init, Start.
    /// </summary>
    internal static class PlcFixture
    {
        public static IProject Start(JObject device)
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var dir = Path.Combine(Path.GetTempPath(), "plctest-" + Guid.NewGuid().ToString("N"));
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

        public static double D(object value) => Convert.ToDouble(value);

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

        public static string Cls(string type, string asm) => $"{type},{asm}.dll";

        public static JObject Config(string classType, object deviceNo = null) => new JObject
        {
            ["ClassType"] = classType,
            ["DeviceNo"] = deviceNo == null ? 1 : JToken.FromObject(deviceNo)
        };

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

        public static JObject IoTag(string name, string classType, string register, string regNo, string dataType, int length = 1, string bitNo = null, int min = -30000, int max = 30000, string exAddress = null, string tagType = "IO")
        {
            return new JObject
            {
                ["ClassType"] = classType,
                ["Name"] = name,
                ["TagType"] = tagType,
                ["ReadWriteMode"] = "ReadWrite",
                ["MinValue"] = min,
                ["MaxValue"] = max,
                ["Address"] = new JObject
                {
                    ["Register"] = register,
                    ["RegNo"] = regNo,
                    ["BitNo"] = bitNo,
                    ["DataType"] = dataType,
                    ["RwMode"] = "ReadWrite",
                    ["Length"] = length,
                    ["Cycle"] = 200,
                    ["ExAddress"] = exAddress
                }
            };
        }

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

        public static int FreeUdpPort()
        {
            using var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        }

        public static string Xor(string text) => text.Aggregate(0, (x, c) => x ^ c).ToString("X2");
    }

    /// <summary>
    /// A fake device: a frame handler takes the bytes received so far and returns how many make one
    /// request (0 while incomplete) and the reply to it (null for none). Silent drops every reply.
    /// </summary>
    internal abstract class Peer : IDisposable
    {
        public delegate int Framer(List<byte> buffer, out byte[] reply);

        protected readonly Framer Handle;
        public volatile bool Silent;

        protected Peer(Framer handle)
        {
            Handle = handle;
        }

        protected IEnumerable<byte[]> Feed(List<byte> buffer)
        {
            while (buffer.Count > 0)
            {
                byte[] reply;
                int used;
                lock (this) used = Handle(buffer, out reply);
                if (used <= 0) yield break;
                buffer.RemoveRange(0, used);
                if (reply != null && !Silent) yield return reply;
            }
        }

        public abstract void Dispose();

        /// <summary>One request per line ending in terminator (ASCII protocols).</summary>
        public static Framer Lines(byte terminator, Func<string, string> answer) => (List<byte> buffer, out byte[] reply) =>
        {
            reply = null;
            int end = buffer.IndexOf(terminator);
            if (end < 0) return 0;
            var text = Encoding.ASCII.GetString(buffer.Take(end).ToArray());
            var a = answer(text);
            if (a != null) reply = Encoding.ASCII.GetBytes(a);
            return end + 1;
        };
    }

    /// <summary>A TCP peer on 127.0.0.1.</summary>
    internal sealed class TcpPeer : Peer
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<Socket> _clients = new List<Socket>();

        public TcpPeer(Framer handle) : base(handle)
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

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
            try
            {
                var buffer = new List<byte>();
                var chunk = new byte[4096];
                int n;
                while ((n = client.Receive(chunk)) > 0)
                {
                    buffer.AddRange(chunk.Take(n));
                    foreach (var reply in Feed(buffer))
                        client.Send(reply);
                }
            }
            catch (Exception)
            {
            }
        }

        public override void Dispose()
        {
            _listener.Stop();
            lock (_clients) _clients.ForEach(c => c.Dispose());
        }
    }

    /// <summary>A UDP peer on 127.0.0.1 answering each datagram to its sender.</summary>
    internal sealed class UdpPeer : Peer
    {
        private readonly UdpClient _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));

        public UdpPeer(Framer handle) : base(handle)
        {
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)_udp.Client.LocalEndPoint).Port;

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    var data = _udp.Receive(ref from);
                    foreach (var reply in Feed(data.ToList()))
                        _udp.Send(reply, reply.Length, from);
                }
            }
            catch (Exception)
            {
            }
        }

        public override void Dispose() => _udp.Dispose();
    }

    /// <summary>
    /// A serial peer on one end of a socat pty pair; the device opens the other end (ComPort).
    /// </summary>
    internal sealed class PtyPeer : Peer
    {
        private readonly Process _socat;
        private readonly SerialPort _port;
        private volatile bool _running = true;
        public readonly string ComPort;
        private readonly string _name;

        public PtyPeer(Framer handle) : base(handle)
        {
            _name = "/tmp/plctest-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            ComPort = _name + "-a";
            _socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={_name}-a pty,raw,echo=0,link={_name}-b")
            {
                UseShellExecute = false,
                RedirectStandardError = true
            });
            Assert.True(PlcFixture.WaitFor(() => File.Exists(_name + "-a") && File.Exists(_name + "-b"), 5000), "socat pty pair");
            _port = new SerialPort(_name + "-b", 9600, Parity.None, 8, StopBits.One) { ReadTimeout = 100 };
            _port.Open();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            var buffer = new List<byte>();
            var chunk = new byte[512];
            while (_running)
            {
                try
                {
                    int n = _port.Read(chunk, 0, chunk.Length);
                    buffer.AddRange(chunk.Take(n));
                }
                catch (TimeoutException)
                {
                }
                catch (Exception)
                {
                    return;
                }
                foreach (var reply in Feed(buffer))
                    _port.Write(reply, 0, reply.Length);
            }
        }

        public override void Dispose()
        {
            _running = false;
            Thread.Sleep(150);
            _port.Dispose();
            if (!_socat.HasExited)
                _socat.Kill();
            _socat.Dispose();
            File.Delete(_name + "-a");
            File.Delete(_name + "-b");
        }
    }
}
