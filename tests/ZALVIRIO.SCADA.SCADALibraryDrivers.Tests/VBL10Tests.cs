using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using SCADA.Drive.Modbus;
using Xunit;
using ZALVIRIO.SCADA.IO.VBL10;
using ZALVIRIO.SCADA.IOCore.Channel.Serial;
using static ZALVIRIO.SCADA.SCADALibraryDrivers.Tests.DriverProject;

namespace ZALVIRIO.SCADA.SCADALibraryDrivers.Tests
{
    /// <summary>
    /// 017 VBL10 vibration sensor over a socat pty pair: the driver's own serial link
    /// (MELLARIASerialComm) carries 047's ModbusRtu frames to a fake sensor on the other end.
    /// </summary>
    public class VBL10Tests
    {
        /// <summary>A Modbus-RTU slave on one end of a pty pair: holding and input registers, and a switch for a bad CRC.</summary>
        private sealed class Sensor : IDisposable
        {
            private readonly Process _socat;
            private readonly FileStream _port;
            public readonly Dictionary<int, int> Input = new Dictionary<int, int>();
            public readonly Dictionary<int, int> Holding = new Dictionary<int, int>();
            public readonly List<string> Requests = new List<string>();
            public volatile bool BadCrc;

            public Sensor(byte unit)
            {
                var dir = Path.Combine(Path.GetTempPath(), "vbl10-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                DevicePath = Path.Combine(dir, "ttyDevice");
                var sensorPath = Path.Combine(dir, "ttySensor");
                _socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={DevicePath} pty,raw,echo=0,link={sensorPath}") { UseShellExecute = false });
                Assert.True(WaitFor(() => File.Exists(DevicePath) && File.Exists(sensorPath), 5000), "socat made no pty pair");
                _port = new FileStream(sensorPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
                new Thread(() => Serve(unit)) { IsBackground = true }.Start();
            }

            public string DevicePath { get; }

            private byte ReadByte()
            {
                var b = _port.ReadByte();
                if (b < 0)
                    throw new IOException("closed");
                return (byte)b;
            }

            private void Serve(byte unit)
            {
                try
                {
                    while (true)
                    {
                        var frame = new List<byte> { ReadByte(), ReadByte() };
                        for (int i = 0; i < 6; i++)
                            frame.Add(ReadByte());
                        if (frame[1] == 0x10)
                        {
                            var count = frame[6];
                            for (int i = 0; i < count + 1; i++)
                                frame.Add(ReadByte());
                        }
                        var addr = (frame[2] << 8) | frame[3];
                        var qty = (frame[4] << 8) | frame[5];
                        var crcOk = Crc(frame.Take(frame.Count - 2)).SequenceEqual(frame.Skip(frame.Count - 2));
                        lock (Requests)
                            Requests.Add($"{frame[0]}:{frame[1]:X2}:{addr}:{qty}:{(crcOk ? "ok" : "bad")}");
                        if (frame[0] != unit || !crcOk)
                            continue;
                        var reply = new List<byte> { unit, frame[1] };
                        lock (Requests)
                        {
                            if (frame[1] == 0x03 || frame[1] == 0x04)
                            {
                                var regs = frame[1] == 0x03 ? Holding : Input;
                                reply.Add((byte)(qty * 2));
                                for (int i = 0; i < qty; i++)
                                {
                                    regs.TryGetValue(addr + i, out var v);
                                    reply.Add((byte)(v >> 8));
                                    reply.Add((byte)v);
                                }
                            }
                            else if (frame[1] == 0x06)
                            {
                                Holding[addr] = qty;
                                reply.AddRange(frame.Skip(2).Take(4));
                            }
                            else if (frame[1] == 0x10)
                            {
                                for (int i = 0; i < qty; i++)
                                    Holding[addr + i] = (frame[7 + 2 * i] << 8) | frame[8 + 2 * i];
                                reply.AddRange(frame.Skip(2).Take(4));
                            }
                        }
                        var crc = Crc(reply);
                        if (BadCrc)
                            crc[0] ^= 0xFF;
                        _port.Write(reply.Concat(crc).ToArray());
                        _port.Flush();
                    }
                }
                catch (Exception)
                {
                }
            }

            private static byte[] Crc(IEnumerable<byte> data)
            {
                ushort crc = 0xFFFF;
                foreach (var b in data)
                {
                    crc ^= b;
                    for (int i = 0; i < 8; i++)
                        crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
                }
                return new[] { (byte)crc, (byte)(crc >> 8) };
            }

            public void Dispose()
            {
                try { _socat.Kill(); } catch (Exception) { }
                _port.Dispose();
            }
        }

        private static JObject Vbl10(string comPort, int deviceNo, params JObject[] tags)
        {
            return Device("Vbl", "VBL10", "ZALVIRIO.SCADA.IO.VBL10.VBL10Device,ZALVIRIO.SCADA.IO.VBL10.dll", "ZALVIRIO.SCADA.IO.VBL10.VBL10Config,ZALVIRIO.SCADA.IO.VBL10.dll",
                new JObject { ["DeviceNo"] = deviceNo, ["ComPort"] = comPort, ["StatusScanRate"] = 3, ["WaveScanRate"] = 30 }, tags);
        }

        [Fact]
        public void Started_PollsTheCaptureStateRegisterOverThePty()
        {
            using var sensor = new Sensor(7);
            lock (sensor.Requests)
            {
                sensor.Input[2] = 0x12AB; sensor.Input[3] = 0x0034;
            }
            var project = Start(Vbl10(sensor.DevicePath, 7, IoTagOf("StringIOTag", "设备ID", "设备ID", "设备ID"), IoTagOf("StringIOTag", "连接状态", "连接状态", "连接状态")));
            var io = Io(project);
            try
            {
                // BeginListen("HR10000", 1000): FC 03 at 10000, one register, unit 7, valid CRC; twice in a few seconds.
                Assert.True(WaitFor(() => { lock (sensor.Requests) return sensor.Requests.Count(r => r == "7:03:10000:1:ok") >= 2; }, 8000));
                // The sensor's answer connects the link: the device reads its ID (IR2, IR3) into the tags.
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Vbl.设备ID") == "12AB0034" && (string)io.ReadIOTag("IO.Vbl.连接状态") == "True"));
                // With the sensor gone the poll gets no answer and the link drops.
                sensor.Dispose();
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Vbl.连接状态") == "False", 15000));
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void ModbusRtuOverTheDriversSerialLink_ReadsWritesAndRefusesBadCrc()
        {
            using var sensor = new Sensor(7);
            lock (sensor.Requests)
            {
                sensor.Input[0] = 0x0102; sensor.Input[1] = 0x0304; sensor.Input[2] = 0x12AB; sensor.Input[3] = 0x0034;
                for (int i = 16; i < 32; i++)
                    sensor.Input[i] = i * 100;
                sensor.Holding[10000] = 2;
            }
            // The device of a started project is the link's parent, as VBL10Device.Start builds it.
            var project = Start(Vbl10(sensor.DevicePath + "-unused", 7));
            try
            {
                var device = (ZALVIRIO.SCADA.IOCore.Device.BaseDevice)project.Objects["IO.Vbl"];
                using var comm = new MELLARIASerialComm(new SerialConfig { ComPort = sensor.DevicePath }, device) { RespondTimeOut = 3000, Owner = device.IOController };
                var rtu = new ModbusRtu(comm, 7);

                var id = rtu.ReadNReg("IR0~3");
                Assert.Equal("12AB0034", id["IR2"].Value.Value.ToString("X4") + id["IR3"].Value.Value.ToString("X4"));
                var status = rtu.ReadMulReg("IR16~31");
                Assert.Equal(16, status.Count);
                Assert.Equal(1900, status["IR19"].Value.Value);
                Assert.Equal(2, (int?)rtu.ReadReg("HR10000"));
                Assert.True((bool)rtu.WriteReg("HR10000", new int[] { 1 }));
                lock (sensor.Requests)
                    Assert.Equal(1, sensor.Holding[10000]);

                // A reply with a wrong CRC is refused.
                sensor.BadCrc = true;
                Assert.Null((int?)rtu.ReadReg("HR10000"));
                Assert.False((bool)rtu.WriteReg("HR10000", new int[] { 3 }));
                rtu.Dispose();
            }
            finally
            {
                project.Stop();
            }
        }
    }
}
