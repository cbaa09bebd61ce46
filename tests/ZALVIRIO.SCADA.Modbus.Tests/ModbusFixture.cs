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
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.Modbus.Tests
{
    /// <summary>
    /// Runs a copy of the test project with one device in Modules/IOLink.scfg as the runner does:
    /// working directory at the program's files, ServerHost.LoadProject, Init, Start.
    /// </summary>
    internal static class ModbusFixture
    {
        public static IProject Start(JObject device)
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var dir = Path.Combine(Path.GetTempPath(), "mbtest-" + Guid.NewGuid().ToString("N"));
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
            return condition();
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

        public static JObject IoTag(string name, string classType, string register, string regNo, string dataType, int length = 1, string bitNo = null, int min = 0, int max = 30000)
        {
            return new JObject
            {
                ["ClassType"] = classType,
                ["Name"] = name,
                ["TagType"] = "IO",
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
    }

    /// <summary>
    /// The data of a Modbus slave and its answers to request PDUs (01-06, 0F, 10); an exception code
    /// set in ExceptionCode is returned for every request instead.
    /// </summary>
    internal class ModbusSlave
    {
        public bool[] Coils = new bool[65536];
        public bool[] Inputs = new bool[65536];
        public ushort[] Holding = new ushort[65536];
        public ushort[] InputRegisters = new ushort[65536];
        public byte ExceptionCode;
        public bool Silent;
        public bool BadCheck;

        public byte[] Answer(byte[] pdu)
        {
            lock (this)
            {
                byte fc = pdu[0];
                if (ExceptionCode != 0)
                    return new byte[] { (byte)(fc | 0x80), ExceptionCode };
                int address = (pdu[1] << 8) | pdu[2];
                int count = (pdu[3] << 8) | pdu[4];
                var reply = new List<byte> { fc };
                switch (fc)
                {
                    case 1:
                    case 2:
                        var bits = fc == 1 ? Coils : Inputs;
                        var bytes = new byte[(count + 7) / 8];
                        for (int i = 0; i < count; i++)
                            if (bits[address + i]) bytes[i / 8] |= (byte)(1 << (i % 8));
                        reply.Add((byte)bytes.Length);
                        reply.AddRange(bytes);
                        break;
                    case 3:
                    case 4:
                        var regs = fc == 3 ? Holding : InputRegisters;
                        reply.Add((byte)(count * 2));
                        for (int i = 0; i < count; i++)
                        {
                            reply.Add((byte)(regs[address + i] >> 8));
                            reply.Add((byte)regs[address + i]);
                        }
                        break;
                    case 5:
                        Coils[address] = pdu[3] == 0xFF;
                        reply.AddRange(pdu.Skip(1).Take(4));
                        break;
                    case 6:
                        Holding[address] = (ushort)count;
                        reply.AddRange(pdu.Skip(1).Take(4));
                        break;
                    case 0x0F:
                        for (int i = 0; i < count; i++)
                            Coils[address + i] = ((pdu[6 + i / 8] >> (i % 8)) & 1) == 1;
                        reply.AddRange(pdu.Skip(1).Take(4));
                        break;
                    case 0x10:
                        for (int i = 0; i < count; i++)
                            Holding[address + i] = (ushort)((pdu[6 + 2 * i] << 8) | pdu[7 + 2 * i]);
                        reply.AddRange(pdu.Skip(1).Take(4));
                        break;
                    default:
                        return new byte[] { (byte)(fc | 0x80), 1 };
                }
                return reply.ToArray();
            }
        }
    }

    /// <summary>A Modbus-TCP server on 127.0.0.1 that frames requests by the MBAP length field.</summary>
    internal sealed class TcpSlave : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<Socket> _clients = new List<Socket>();
        public readonly ModbusSlave Slave = new ModbusSlave();
        public byte Unit = 1;

        public TcpSlave()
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

        private static bool ReadExactly(Socket s, byte[] buffer)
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

        private void Serve(Socket client)
        {
            try
            {
                var header = new byte[6];
                while (ReadExactly(client, header))
                {
                    int length = (header[4] << 8) | header[5];
                    if (length < 2)
                        continue;   // no unit and PDU announced: not a request
                    var body = new byte[length];
                    if (!ReadExactly(client, body)) return;
                    if (Slave.Silent) continue;
                    var pdu = Slave.Answer(body.Skip(1).ToArray());
                    var reply = new List<byte> { header[0], header[1], 0, 0, (byte)((pdu.Length + 1) >> 8), (byte)(pdu.Length + 1), Unit };
                    reply.AddRange(pdu);
                    client.Send(reply.ToArray());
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
    /// A Modbus-RTU slave on one end of a socat pty pair; the device opens the other end (ComPort).
    /// </summary>
    internal sealed class RtuSlave : IDisposable
    {
        private readonly Process _socat;
        private readonly SerialPort _port;
        private volatile bool _running = true;
        public readonly ModbusSlave Slave = new ModbusSlave();
        public byte Unit = 1;
        public readonly string ComPort;
        private readonly string _name;

        public RtuSlave()
        {
            var name = "/tmp/mbtest-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            _name = name;
            ComPort = name + "-a";
            _socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={name}-a pty,raw,echo=0,link={name}-b")
            {
                UseShellExecute = false,
                RedirectStandardError = true
            });
            Assert.True(ModbusFixture.WaitFor(() => File.Exists(name + "-a") && File.Exists(name + "-b"), 5000), "socat pty pair");
            _port = new SerialPort(name + "-b", 9600, Parity.None, 8, StopBits.One) { ReadTimeout = 100 };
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
                while (buffer.Count >= 8)
                {
                    byte fc = buffer[1];
                    int size = fc == 0x0F || fc == 0x10 ? 9 + buffer[6] : 8;
                    if (buffer.Count < size) break;
                    var frame = buffer.Take(size).ToArray();
                    buffer.RemoveRange(0, size);
                    if (Slave.Silent || frame.CheckCRC() != 0) continue;
                    var reply = new List<byte> { Unit };
                    reply.AddRange(Slave.Answer(frame.Skip(1).Take(size - 3).ToArray()));
                    var crc = reply.CheckCRC() ^ (Slave.BadCheck ? 0x5555 : 0);
                    reply.Add((byte)crc);
                    reply.Add((byte)(crc >> 8));
                    _port.Write(reply.ToArray(), 0, reply.Count);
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
