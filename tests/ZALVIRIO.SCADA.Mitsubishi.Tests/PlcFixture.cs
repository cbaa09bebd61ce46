using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.Mitsubishi.Tests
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
            var dir = Path.Combine(Path.GetTempPath(), "mitsutest-" + Guid.NewGuid().ToString("N"));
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

        public static WriteValueStatus WriteStatus(IProject project, string fullName) => ((IIOTag)project.Objects[fullName]).WriteValueStatus;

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

        public static JObject Device(string driver, string deviceType, JObject protocolConfig, JObject channel, params JObject[] tags)
        {
            protocolConfig["ClassType"] = $"ZALVIRIO.SCADA.IO.{driver}.{deviceType}Config,ZALVIRIO.SCADA.IO.{driver}.dll";
            return new JObject
            {
                ["ClassType"] = $"ZALVIRIO.SCADA.IO.{driver}.{deviceType}Device,ZALVIRIO.SCADA.IO.{driver}.dll",
                ["Name"] = "Plc1",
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

        public static JObject Word(string name, string register, string regNo)
        {
            var tag = IoTag(name, "Int16IOTag", register, regNo, "Int16");
            tag["MinValue"] = short.MinValue;   // values are clamped to the tag's range
            tag["MaxValue"] = short.MaxValue;
            return tag;
        }

        public static JObject Bit(string name, string register, string regNo) => IoTag(name, "BoolIOTag", register, regNo, "Boolean");

        private static JObject IoTag(string name, string classType, string register, string regNo, string dataType) => new JObject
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
                ["RwMode"] = "ReadWrite",
                ["Length"] = 1,
                ["Cycle"] = 200
            }
        };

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
                ["StopBits"] = "One"
            }
        };
    }

    /// <summary>
    /// The memory of a fake PLC: word devices (D, R, ...) and bit devices (M, X, Y, ...) by name and
    /// number, plus the faults a test sets (an error end code, silence, a spoilt check).
    /// </summary>
    internal class PlcMemory
    {
        private readonly Dictionary<string, ushort[]> _words = new Dictionary<string, ushort[]>();
        private readonly Dictionary<string, bool[]> _bits = new Dictionary<string, bool[]>();
        public int EndCode;
        public bool Silent;
        public bool BadCheck;

        public ushort[] Words(string name)
        {
            lock (_words)
                return _words.TryGetValue(name, out var w) ? w : _words[name] = new ushort[65536];
        }

        public bool[] Bits(string name)
        {
            lock (_bits)
                return _bits.TryGetValue(name, out var b) ? b : _bits[name] = new bool[65536];
        }
    }

    /// <summary>
    /// A PLC peer on 127.0.0.1: each request (one receive; the driver sends one and waits) goes to
    /// Answer, whose bytes are sent back (null: no answer).
    /// </summary>
    internal abstract class TcpPlc : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<Socket> _clients = new List<Socket>();
        public readonly PlcMemory Memory = new PlcMemory();

        protected TcpPlc()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        protected abstract byte[] Answer(byte[] request);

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
            var buffer = new byte[4096];
            try
            {
                while (true)
                {
                    int n = client.Receive(buffer);
                    if (n == 0) return;
                    if (Memory.Silent) continue;
                    byte[] reply;
                    lock (Memory)
                        reply = Answer(buffer.Take(n).ToArray());
                    if (reply != null) client.Send(reply);
                }
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            _listener.Stop();
            lock (_clients) _clients.ForEach(c => c.Dispose());
        }
    }

    /// <summary>
    /// A serial PLC on one end of a socat pty pair; the device opens the other end (ComPort). Bytes
    /// are gathered until FrameLength says a request is complete.
    /// </summary>
    internal abstract class PtyPlc : IDisposable
    {
        private readonly Process _socat;
        private readonly SerialPort _port;
        private volatile bool _running = true;
        public readonly PlcMemory Memory = new PlcMemory();
        public readonly string ComPort;

        protected PtyPlc()
        {
            var name = "/tmp/mitsutest-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            ComPort = name + "-a";
            _socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={name}-a pty,raw,echo=0,link={name}-b")
            {
                UseShellExecute = false,
                RedirectStandardError = true
            });
            Assert.True(PlcFixture.WaitFor(() => File.Exists(name + "-a") && File.Exists(name + "-b"), 5000), "socat pty pair");
            _port = new SerialPort(name + "-b", 9600, Parity.None, 8, StopBits.One) { ReadTimeout = 100 };
            _port.Open();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>The length of the request at the start of the buffer, 0 while incomplete.</summary>
        protected abstract int FrameLength(List<byte> buffer);

        protected abstract byte[] Answer(byte[] request);

        private void Serve()
        {
            var buffer = new List<byte>();
            var chunk = new byte[256];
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
                int size;
                while (buffer.Count > 0 && (size = FrameLength(buffer)) > 0)
                {
                    var frame = buffer.Take(size).ToArray();
                    buffer.RemoveRange(0, size);
                    if (Memory.Silent) continue;
                    byte[] reply;
                    lock (Memory)
                        reply = Answer(frame);
                    if (reply != null) _port.Write(reply, 0, reply.Length);
                }
            }
        }

        public void Dispose()
        {
            _running = false;
            Thread.Sleep(150);
            _port.Dispose();
            if (!_socat.HasExited)
                _socat.Kill();
            _socat.Dispose();
        }
    }
}
