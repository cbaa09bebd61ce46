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

namespace ZALVIRIO.SCADA.CNC.Tests
{
    /// <summary>
    /// Runs a copy of the test project (Tag, Event, Alarm, IO) with one device in Modules/IOLink.scfg
    /// as the runner does: working directory at the program's files, ServerHost.LoadProject, Init, Start.
    /// </summary>
    internal static class CncFixture
    {
        public static IProject Start(JObject device)
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var dir = Path.Combine(Path.GetTempPath(), "cnctest-" + Guid.NewGuid().ToString("N"));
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
            var project = host.LoadProject(Path.Combine(dir, "CNC.sproj"));
            Assert.NotNull(project);
            project.Init();
            Assert.True(project.Start());
            return project;
        }

        public static IOCommand Io(IProject project) => (IOCommand)project.Objects["IOCommand"];

        public static ushort Quality(IProject project, string fullName) => ((ITag)project.Objects[fullName]).QualityStamp;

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
            try { return condition(); } catch (Exception) { return false; }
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

        public static JObject IoTag(string name, string classType, string register, string dataType, int cycle = 200)
        {
            return new JObject
            {
                ["ClassType"] = classType,
                ["Name"] = name,
                ["TagType"] = "IO",
                ["ReadWriteMode"] = "ReadOnly",
                ["MinValue"] = 0,
                ["MaxValue"] = 100000,
                ["Address"] = new JObject
                {
                    ["Register"] = register,
                    ["RegNo"] = "0",
                    ["DataType"] = dataType,
                    ["RwMode"] = "ReadOnly",
                    ["Length"] = 1,
                    ["Cycle"] = cycle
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
    /// What a Haas controller answers to the Q-codes the driver sends ("?Q500\r\n"): the reply
    /// text, then the end the driver waits for (ETB CR LF '>' over Ethernet, CR LF '>' over RS-232).
    /// </summary>
    internal class HaasController
    {
        public readonly Dictionary<string, string> Answers = new Dictionary<string, string>
        {
            ["Q101"] = ">SOFTWARE VERSION, 100.21.000.1037",
            ["Q104"] = ">MODE, MEM",
            ["Q500"] = ">PROGRAM, O01234, IDLE, PARTS, 17",
            ["Q402"] = ">M30 #1, 17",
            ["Q600 3027"] = ">MACRO, 1200.000000",
        };
        public volatile bool Silent;

        public byte[] Answer(string query, bool serial)
        {
            string text;
            lock (Answers)
                if (Silent || !Answers.TryGetValue(query.TrimStart('?'), out text))
                    return null;
            return Encoding.ASCII.GetBytes(text + (serial ? "\r\n>" : "\x17\r\n>"));
        }

        /// <summary>Cuts complete "...\r\n" queries off the front of buffer.</summary>
        public static IEnumerable<string> Queries(List<byte> buffer)
        {
            int end;
            while ((end = IndexOfCrLf(buffer)) >= 0)
            {
                var query = Encoding.ASCII.GetString(buffer.Take(end).ToArray());
                buffer.RemoveRange(0, end + 2);
                yield return query;
            }
        }

        private static int IndexOfCrLf(List<byte> buffer)
        {
            for (int i = 0; i + 1 < buffer.Count; i++)
                if (buffer[i] == '\r' && buffer[i + 1] == '\n')
                    return i;
            return -1;
        }
    }

    /// <summary>A Haas controller on 127.0.0.1 answering Q-codes over TCP.</summary>
    internal sealed class TcpHaas : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<Socket> _clients = new List<Socket>();
        public readonly HaasController Controller = new HaasController();

        public TcpHaas()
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
            var buffer = new List<byte>();
            var chunk = new byte[256];
            try
            {
                int n;
                while ((n = client.Receive(chunk)) > 0)
                {
                    buffer.AddRange(chunk.Take(n));
                    foreach (var query in HaasController.Queries(buffer).ToList())
                    {
                        var reply = Controller.Answer(query, false);
                        if (reply != null)
                            client.Send(reply);
                    }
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
    /// A Haas controller on one end of a socat pty pair (its RS-232 port); the device opens the other end.
    /// </summary>
    internal sealed class SerialHaas : IDisposable
    {
        private readonly Process _socat;
        private readonly SerialPort _port;
        private volatile bool _running = true;
        private readonly string _name;
        public readonly HaasController Controller = new HaasController();
        public readonly string ComPort;

        public SerialHaas()
        {
            _name = "/tmp/cnctest-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            ComPort = _name + "-a";
            _socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={_name}-a pty,raw,echo=0,link={_name}-b")
            {
                UseShellExecute = false,
                RedirectStandardError = true
            });
            Assert.True(CncFixture.WaitFor(() => File.Exists(_name + "-a") && File.Exists(_name + "-b"), 5000), "socat pty pair");
            _port = new SerialPort(_name + "-b", 9600, Parity.None, 8, StopBits.One) { ReadTimeout = 100 };
            _port.Open();
            new Thread(Serve) { IsBackground = true }.Start();
        }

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
                foreach (var query in HaasController.Queries(buffer).ToList())
                {
                    var reply = Controller.Answer(query, true);
                    if (reply != null)
                        _port.Write(reply, 0, reply.Length);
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
            File.Delete(_name + "-a");
            File.Delete(_name + "-b");
        }
    }
}
