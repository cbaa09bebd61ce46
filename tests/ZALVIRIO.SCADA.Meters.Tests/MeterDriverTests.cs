using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.IOCore.ExTool;
using static ZALVIRIO.SCADA.Meters.Tests.MetersFixture;

namespace ZALVIRIO.SCADA.Meters.Tests
{
    /// <summary>
    /// Each meter driver in a project loaded as the runner loads it, polling (or, for HJ212, being
    /// pushed to by) a fake instrument on 127.0.0.1; the measured values end up in the tags.
    /// </summary>
    public class MeterDriverTests
    {
        internal static JObject Config(string classType, object fields = null)
        {
            var config = fields == null ? new JObject() : JObject.FromObject(fields);
            config["ClassType"] = classType;
            return config;
        }

        // Hioki answer to ":MEAS? ...": "NAME value" items separated by ';', ended by LF.
        internal static TcpPeer HiokiMeter(Func<string> answer)
        {
            return new TcpPeer
            {
                FrameLength = b => TcpPeer.UpTo(b, 0x0A),
                Reply = request => request.Take(6).SequenceEqual(Encoding.ASCII.GetBytes(":MEAS?")) ? Encoding.ASCII.GetBytes(answer() + "\r\n") : null
            };
        }

        internal static JObject Pw3337(int port, params JObject[] tags) =>
            Device("ZALVIRIO.SCADA.IO.PW3337.PW3337Device,ZALVIRIO.SCADA.IO.PW3337.dll", "PW3337", "Pw1",
                Config("ZALVIRIO.SCADA.IO.PW3337.PW3337Config,ZALVIRIO.SCADA.IO.PW3337.dll"), TcpChannel(port), tags);

        internal static JObject Pw3335(int port, params JObject[] tags) =>
            Device("ZALVIRIO.SCADA.IO.PW3335.PW3335Device,ZALVIRIO.SCADA.IO.PW3335.dll", "PW3335", "Pw5",
                Config("ZALVIRIO.SCADA.IO.PW3335.PW3335Config,ZALVIRIO.SCADA.IO.PW3335.dll"), TcpChannel(port), tags);

        [Fact]
        public void PW3337_MeasQuery_FillsChannelReadings()
        {
            using var meter = HiokiMeter(() => "U0 +230.00E+0;I0 +3.0000E+0;U1 +230.10E+0;I1 +1.2340E+0;P1 +283.90E+0;PF1 +0.9800E+0;TIME 1,2,3");
            var project = Start(Pw3337(meter.Port,
                IoTag("Usum", "DoubleIOTag", "Usum", "0"),
                IoTag("V1", "DoubleIOTag", "Voltag1(V)", "0"),
                IoTag("P1", "DoubleIOTag", "Power1(W)", "0")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Pw1.Usum")) == 230 && D(io.ReadIOTag("IO.Pw1.V1")) == 230.1 && D(io.ReadIOTag("IO.Pw1.P1")) == 283.9),
                    $"{io.ReadIOTag("IO.Pw1.Usum")} {io.ReadIOTag("IO.Pw1.V1")} {io.ReadIOTag("IO.Pw1.P1")}");
                Assert.Equal(1, Quality(project, "IO.Pw1.V1"));
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void PW3335_MeasQuery_FillsReadings()
        {
            using var meter = HiokiMeter(() => "U +100.02E+0;I +1.0000E+0;FREQU +50.000E+0;P +99.500E+0;PF +0.9950E+0;WP +0.1234E+3;TIME 0,1,2;S +100.00E+0");
            var project = Start(Pw3335(meter.Port,
                IoTag("U", "DoubleIOTag", "Voltag(V)", "0"),
                IoTag("P", "DoubleIOTag", "Power(W)", "0"),
                IoTag("F", "DoubleIOTag", "Frequency(FREQ)", "0")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Pw5.U")) == 100.02 && D(io.ReadIOTag("IO.Pw5.P")) == 99.5 && D(io.ReadIOTag("IO.Pw5.F")) == 50),
                    $"{io.ReadIOTag("IO.Pw5.U")} {io.ReadIOTag("IO.Pw5.P")} {io.ReadIOTag("IO.Pw5.F")}");
            }
            finally
            {
                project.Stop();
            }
        }

        // The EAP machine answers {"Command":"..."} 0x03 with a JSON document ended by 0x03.
        internal static TcpPeer EapMachine(Func<string, string> answer)
        {
            return new TcpPeer
            {
                FrameLength = b => TcpPeer.UpTo(b, 0x03),
                Reply = request =>
                {
                    var command = (string)JObject.Parse(Encoding.ASCII.GetString(request, 0, request.Length - 1))["Command"];
                    return Encoding.UTF8.GetBytes(answer(command) + "\u0003");
                }
            };
        }

        internal static JObject Eap(int port, params JObject[] tags) =>
            Device("ZALVIRIO.SCADA.IO.EAP.SOCKET.SocketDevice,ZALVIRIO.SCADA.IO.EAP.SOCKET.dll", "EAPSocket", "Eap1",
                Config("ZALVIRIO.SCADA.IO.EAP.SOCKET.SocketConfig,ZALVIRIO.SCADA.IO.EAP.SOCKET.dll", new { ContentType = "Json" }), TcpChannel(port), tags);

        [Fact]
        public void EapSocket_CommandPerRegister_JsonPathsIntoTags()
        {
            using var machine = EapMachine(command => command == "Status"
                ? "{\"Data\":{\"Temp\":25.5},\"State\":\"RUN\"}"
                : "{\"Count\":7}");
            var project = Start(Eap(machine.Port,
                IoTag("Temp", "DoubleIOTag", "Status", "Data.Temp"),
                IoTag("State", "StringIOTag", "Status", "State"),
                IoTag("Count", "Int32IOTag", "Counter", "Count")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Eap1.Temp")) == 25.5 && (string)io.ReadIOTag("IO.Eap1.State") == "RUN" && D(io.ReadIOTag("IO.Eap1.Count")) == 7),
                    $"{io.ReadIOTag("IO.Eap1.Temp")} {io.ReadIOTag("IO.Eap1.State")} {io.ReadIOTag("IO.Eap1.Count")}");
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void EapSocket_Gb2312Reply_DecodedWithTheConfiguredFormat()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            using var machine = new TcpPeer
            {
                FrameLength = b => TcpPeer.UpTo(b, 0x03),
                Reply = request => Encoding.GetEncoding("gb2312").GetBytes("{\"State\":\"运行\"}\u0003")
            };
            var project = Start(Eap(machine.Port, IoTag("State", "StringIOTag", "Status", "State")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Eap1.State") == "运行"), $"{io.ReadIOTag("IO.Eap1.State")}");
            }
            finally
            {
                project.Stop();
            }
        }

        // 85-byte reply to "03 000A 0028": station, 3, 80, data, CRC.
        internal static byte[] DalneNiaReply(byte station, float standardFlow, float temperature, ushort batteryHundredths, string standardVolumeDigits)
        {
            var data = new byte[80];
            BitConverter.GetBytes(standardFlow).Reverse().ToArray().CopyTo(data, 0);
            BitConverter.GetBytes(temperature).Reverse().ToArray().CopyTo(data, 8);
            BitConverter.GetBytes(batteryHundredths).Reverse().ToArray().CopyTo(data, 16);
            for (int i = 0; i < 6; i++)
                data[18 + i] = Convert.ToByte(standardVolumeDigits.Substring(i * 2, 2), 16);
            var reply = new List<byte> { station, 3, 80 };
            reply.AddRange(data);
            var crc = reply.CheckCRC();
            reply.Add((byte)crc);
            reply.Add((byte)(crc >> 8));
            return reply.ToArray();
        }

        internal static JObject DalneNia(int port, params JObject[] tags) =>
            Device("ZALVIRIO.SCADA.IO.DalneNia.DalneNiaDevice,ZALVIRIO.SCADA.IO.DalneNia.dll", "DalneNia", "Dn1",
                Config("ZALVIRIO.SCADA.IO.DalneNia.DalneNiaConfig,ZALVIRIO.SCADA.IO.DalneNia.dll", new { DeviceNo = 5 }), TcpChannel(port), tags);

        [Fact]
        public void DalneNia_RtuRead_DecodesFlowTemperatureBatteryVolume()
        {
            byte[] request = null;
            using var meter = new TcpPeer
            {
                FrameLength = b => b.Count >= 8 ? 8 : 0,
                Reply = r => { request = r; return DalneNiaReply(5, 12.5f, 21.25f, 360, "000012345678"); }
            };
            var project = Start(DalneNia(meter.Port,
                IoTag("标况流量", "FloatIOTag", "D", "10"),
                IoTag("温度", "FloatIOTag", "D", "14"),
                IoTag("电池电压", "FloatIOTag", "D", "18"),
                IoTag("标况体积", "FloatIOTag", "D", "19")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Dn1.标况流量")) == 12.5 && D(io.ReadIOTag("IO.Dn1.温度")) == 21.25
                    && Math.Abs(D(io.ReadIOTag("IO.Dn1.电池电压")) - 3.6) < 1e-5 && Math.Abs(D(io.ReadIOTag("IO.Dn1.标况体积")) - 12345.678) < 0.01),
                    $"{io.ReadIOTag("IO.Dn1.标况流量")} {io.ReadIOTag("IO.Dn1.温度")} {io.ReadIOTag("IO.Dn1.电池电压")} {io.ReadIOTag("IO.Dn1.标况体积")}");
                // Station 5, function 3, 40 registers from 10, Modbus CRC.
                Assert.Equal(new byte[] { 5, 3, 0, 0x0A, 0, 0x28 }, request.Take(6).ToArray());
                Assert.Equal(0, request.CheckCRC());
            }
            finally
            {
                project.Stop();
            }
        }

        /// <summary>
        /// A DL/T645 meter: answers 68 A0..A5 68 11 04 DI CS 16 with 68 A0..A5 68 91 L DI data CS 16;
        /// values maps an identifier (as sent, +0x33, low byte first) to the data bytes.
        /// </summary>
        internal static TcpPeer Dlt645Meter(Dictionary<string, byte[]> values, Func<byte[], byte[]> spoil = null)
        {
            return new TcpPeer
            {
                FrameLength = b => b.Count >= 16 ? 16 : 0,
                Reply = request =>
                {
                    var di = request.Skip(10).Take(4).ToArray();
                    if (request[0] != 0x68 || request[7] != 0x68 || request[8] != 0x11 || request.Take(14).CheckSum() != request[14])
                        return null;
                    var key = BitConverter.ToString(di);
                    if (!values.TryGetValue(key, out var data))
                        return null;
                    var reply = new List<byte> { 0x68 };
                    reply.AddRange(request.Skip(1).Take(6));
                    reply.AddRange(new byte[] { 0x68, 0x91, (byte)(4 + data.Length) });
                    reply.AddRange(spoil == null ? di : spoil(di));
                    reply.AddRange(data.Select(b => (byte)(b + 0x33)));
                    reply.Add(reply.CheckSum());
                    reply.Add(0x16);
                    return reply.ToArray();
                }
            };
        }

        // Identifier DI3 DI2 DI1 DI0 as the meter sees it on the line: DI0 first, each +0x33.
        internal static string Di(params byte[] di3To0) => BitConverter.ToString(di3To0.Reverse().Select(b => (byte)(b + 0x33)).ToArray());

        internal static JObject Dlt645(int port, params JObject[] tags) =>
            Device("ZALVIRIO.SCADA.IO.DLT645.DLT645Device,ZALVIRIO.SCADA.IO.DLT645.dll", "DLT645", "Em1",
                Config("ZALVIRIO.SCADA.IO.DLT645.DLT645Config,ZALVIRIO.SCADA.IO.DLT645.dll", new { MeterAddress = "123456789012" }), TcpChannel(port), tags);

        [Fact]
        public void Dlt645_ReadData_BcdValuesWithSignAndDecimals()
        {
            var values = new Dictionary<string, byte[]>
            {
                [Di(2, 1, 1, 0)] = new byte[] { 0x05, 0x22 },            // A相电压 220.5 V
                [Di(2, 3, 0, 0)] = new byte[] { 0x45, 0x23, 0x81 },      // 瞬时总有功功率 -1.2345 kW
                [Di(0, 0, 0, 0)] = new byte[] { 0x78, 0x56, 0x34, 0x12 } // 当前组合有功总电能 123456.78 kWh
            };
            using var meter = Dlt645Meter(values);
            var project = Start(Dlt645(meter.Port,
                IoTag("Ua", "DoubleIOTag", "A相电压", "0"),
                IoTag("P", "DoubleIOTag", "瞬时总有功功率", "0"),
                IoTag("E", "DoubleIOTag", "当前组合有功总电能", "0")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Em1.Ua")) == 220.5 && Math.Abs(D(io.ReadIOTag("IO.Em1.P")) + 1.2345) < 0.001 && D(io.ReadIOTag("IO.Em1.E")) == 123456.78),
                    $"{io.ReadIOTag("IO.Em1.Ua")} {io.ReadIOTag("IO.Em1.P")} {io.ReadIOTag("IO.Em1.E")}");
                // The request carries the meter address lowest byte first.
                Assert.Equal(new byte[] { 0x68, 0x12, 0x90, 0x78, 0x56, 0x34, 0x12, 0x68, 0x11, 0x04 }, meter.Requests[0].Take(10).ToArray());
            }
            finally
            {
                project.Stop();
            }
        }

        /// <summary>HJ 212 packet: "##" + 4-digit length + data segment + CRC16 (4 hex) + CR LF.</summary>
        internal static byte[] Hj212Packet(string segment)
        {
            int crc = 0xFFFF;
            foreach (var b in Encoding.ASCII.GetBytes(segment))
            {
                crc = (crc >> 8) ^ b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
            }
            return Encoding.ASCII.GetBytes("##" + segment.Length.ToString("D4") + segment + crc.ToString("X4") + "\r\n");
        }

        internal static JObject Hj212(int port, string mn, params JObject[] tags) =>
            Device("ZALVIRIO.SCADA.IO.HJ212_2017.HJ212_2017Device,ZALVIRIO.SCADA.IO.HJ212_2017.dll", "HJ212_2017", "Env1",
                Config("ZALVIRIO.SCADA.IO.HJ212_2017.HJ212_2017Config,ZALVIRIO.SCADA.IO.HJ212_2017.dll", new { IP = "127.0.0.1", Port = port, MN = mn }), VirtualChannel(), tags);

        internal static string RealTime(string mn, string cod, string dust) =>
            "QN=20240101120000001;ST=32;CN=2011;PW=123456;MN=" + mn + ";Flag=5;CP=&&DataTime=20240101120000;w01018-Rtd=" + cod
            + ",w01018-Flag=N;a34013-Rtd=" + dust + ",a34013-Flag=N;a01012-Rtd=1&&";

        [Fact]
        public void Hj212_PushedRealTimeData_FillsFactorTagsByNewAndOldCode()
        {
            using var station = new TcpPeer();
            var project = Start(Hj212(station.Port, "MN001",
                IoTag("COD", "DoubleIOTag", "Rtd", "2011", "w01018"),
                IoTag("Dust", "DoubleIOTag", "Rtd", "2011", "01"),
                IoTag("CODFlag", "StringIOTag", "Flag", "2011", "011"),
                IoTag("Raw", "StringIOTag", "报文", "0")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => station.Clients == 1), "the driver connects to the station");
                var packet = Hj212Packet(RealTime("MN001", "50.1", "12.5"));
                Assert.True(WaitFor(() =>
                {
                    station.Send(packet);
                    return WaitFor(() => D(io.ReadIOTag("IO.Env1.COD")) == 50.1, 300);
                }), $"{io.ReadIOTag("IO.Env1.COD")}");
                Assert.Equal(12.5, D(io.ReadIOTag("IO.Env1.Dust")));
                Assert.Equal("N", (string)io.ReadIOTag("IO.Env1.CODFlag"));
                Assert.Equal(Encoding.ASCII.GetString(packet), (string)io.ReadIOTag("IO.Env1.Raw"));
            }
            finally
            {
                project.Stop();
            }
        }
    }
}
