using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using static ZALVIRIO.SCADA.OtherPlc.Tests.PlcFixture;

namespace ZALVIRIO.SCADA.OtherPlc.Tests
{
    /// <summary>
    /// Each driver in a project loaded as the runner loads it, reading and writing its registers
    /// against a fake PLC on 127.0.0.1 (TCP or UDP) or on a socat pty pair.
    /// </summary>
    public class DriverTests
    {
        internal static JObject Kv(int port, params JObject[] tags) => Device(Cls("ZALVIRIO.SCADA.IO.KV5000.KV5000Device", "ZALVIRIO.SCADA.IO.KV5000"), "KV5000", "Kv",
            Config(Cls("ZALVIRIO.SCADA.IO.KV5000.KV5000Config", "ZALVIRIO.SCADA.IO.KV5000")), NetChannel(port), tags);

        internal static JObject Omron(int port, params JObject[] tags) => Device(Cls("ZALVIRIO.SCADA.IO.OmronEthernet.OmronEthernet", "ZALVIRIO.SCADA.IO.OmronEthernet"), "OmronEthernet", "Om",
            Config(Cls("ZALVIRIO.SCADA.IO.OmronEthernet.OmronEthernetConfig", "ZALVIRIO.SCADA.IO.OmronEthernet")), NetChannel(port, "Udp", FreeUdpPort()), tags);

        internal static JObject Fins(string comPort, params JObject[] tags) => Device(Cls("ZALVIRIO.SCADA.IO.FINSSerial.FINSSerial", "ZALVIRIO.SCADA.IO.FINSSerial"), "FINSSerial", "Fins",
            Config(Cls("ZALVIRIO.SCADA.IO.FINSSerial.FINSSerialConfig", "ZALVIRIO.SCADA.IO.FINSSerial")), SerialChannel(comPort), tags);

        internal static JObject Tnc(int port, params JObject[] tags) => Device(Cls("ZALVIRIO.SCADA.IO.Heidenhain.HeidenhainDevice", "ZALVIRIO.SCADA.IO.Heidenhain"), "Heidenhain", "Tnc",
            Config(Cls("ZALVIRIO.SCADA.IO.Heidenhain.HeidenhainConfig", "ZALVIRIO.SCADA.IO.Heidenhain")), NetChannel(port), tags);

        internal static JObject Mp(int port, params JObject[] tags) => Device(Cls("ZALVIRIO.SCADA.IO.Memobus.MemobusDevice", "ZALVIRIO.SCADA.IO.Memobus"), "Memobus", "Mp",
            Config(Cls("ZALVIRIO.SCADA.IO.Memobus.MemobusConfig", "ZALVIRIO.SCADA.IO.Memobus")), NetChannel(port), tags);

        internal static JObject Fp(string comPort, params JObject[] tags) => Device(Cls("ZALVIRIO.SCADA.IO.MEWTOCOL.MEWTOCOLDevice", "ZALVIRIO.SCADA.IO.MEWTOCOL"), "MEWTOCOL", "Fp",
            Config(Cls("ZALVIRIO.SCADA.IO.MEWTOCOL.MEWTOCOLConfig", "ZALVIRIO.SCADA.IO.MEWTOCOL")), SerialChannel(comPort), tags);

        internal static JObject Ab(int port, params JObject[] tags) => Device(Cls("ZALVIRIO.SCADA.IO.Micro500.Micro500Device", "ZALVIRIO.SCADA.IO.Micro500"), "Micro500", "Ab",
            Config(Cls("ZALVIRIO.SCADA.IO.Micro500.Micro500Config", "ZALVIRIO.SCADA.IO.Micro500")), NetChannel(port), tags);

        [Fact]
        public void KV5000_ReadsAndWritesDataMemory()
        {
            var kv = new KeyenceKv();
            kv.Dm["DM100"] = 1234;
            using var peer = new TcpPeer(Peer.Lines((byte)'\n', kv.Answer));
            var project = Start(Kv(peer.Port,
                IoTag("DM100", "Int16IOTag", "DM", "100", "Int16"),
                IoTag("DM120", "Int16IOTag", "DM", "120", "Int16")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Kv.DM100")) == 1234), $"{io.ReadIOTag("IO.Kv.DM100")}");
                Assert.True(io.WriteIOTag("IO.Kv.DM120", 77));
                Assert.True(WaitFor(() => kv.Dm.TryGetValue("DM120", out var v) && v == 77 && D(io.ReadIOTag("IO.Kv.DM120")) == 77));
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void OmronFinsUdp_ReadsAndWritesWordsAndBits()
        {
            var plc = new FinsMemory();
            plc.Words[(0x02, 100)] = 4321;
            plc.Words[(0x30, 2)] = 1 << 3;
            using var peer = new UdpPeer((System.Collections.Generic.List<byte> b, out byte[] reply) =>
            {
                reply = plc.Udp(b.ToArray());
                return b.Count;
            });
            var project = Start(Omron(peer.Port,
                IoTag("D100", "Int16IOTag", "D", "100", "Int16"),
                IoTag("D101", "Int16IOTag", "D", "101", "Int16"),
                IoTag("CIO2_3", "BoolIOTag", "CIO", "2", "Boolean", bitNo: "3"),
                IoTag("CIO2_5", "BoolIOTag", "CIO", "2", "Boolean", bitNo: "5")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Om.D100")) == 4321 && (bool)io.ReadIOTag("IO.Om.CIO2_3")),
                    $"{io.ReadIOTag("IO.Om.D100")} {io.ReadIOTag("IO.Om.CIO2_3")}");
                Assert.True(io.WriteIOTag("IO.Om.D101", -5));
                Assert.True(io.WriteIOTag("IO.Om.CIO2_5", true));
                Assert.True(WaitFor(() => plc.Get(0x82, 101) == 0xFFFB && plc.Get(0x30, 2) == ((1 << 3) | (1 << 5))),
                    $"{plc.Get(0x82, 101)} {plc.Get(0x30, 2)}");
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Om.D101")) == -5 && (bool)io.ReadIOTag("IO.Om.CIO2_5")));
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void FinsHostLink_OverPtyPair_ReadsAndWritesWords()
        {
            var plc = new FinsMemory();
            plc.Words[(0x02, 10)] = 0x1234;
            plc.Words[(0x31, 0)] = 1;
            using var peer = new PtyPeer(Peer.Lines((byte)'\r', line => plc.HostLink(line, false)));
            var project = Start(Fins(peer.ComPort,
                IoTag("D10", "Int16IOTag", "D", "10", "Int16"),
                IoTag("D11", "Int16IOTag", "D", "11", "Int16"),
                IoTag("W0_0", "BoolIOTag", "W", "0", "Boolean", bitNo: "0")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Fins.D10")) == 0x1234 && (bool)io.ReadIOTag("IO.Fins.W0_0")),
                    $"{io.ReadIOTag("IO.Fins.D10")} {io.ReadIOTag("IO.Fins.W0_0")}");
                Assert.True(io.WriteIOTag("IO.Fins.D11", 300));
                Assert.True(WaitFor(() => plc.Get(0x82, 11) == 300 && D(io.ReadIOTag("IO.Fins.D11")) == 300), $"{plc.Get(0x82, 11)}");
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void Heidenhain_LogsInAndReadsMarkersAndBytes()
        {
            var tnc = new Lsv2();
            tnc.Memory[42064 + 4200] = 1;
            tnc.Memory[64 + 10] = 99;
            using var peer = new TcpPeer(tnc.Frame);
            var project = Start(Tnc(peer.Port,
                IoTag("M4200", "BoolIOTag", "Bit", "4200", "Boolean"),
                IoTag("M4201", "BoolIOTag", "Bit", "4201", "Boolean"),
                IoTag("B10", "Int16IOTag", "Word", "10", "Int16")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => (bool)io.ReadIOTag("IO.Tnc.M4200") && !(bool)io.ReadIOTag("IO.Tnc.M4201") && D(io.ReadIOTag("IO.Tnc.B10")) == 99, 12000),
                    $"{io.ReadIOTag("IO.Tnc.M4200")} {io.ReadIOTag("IO.Tnc.B10")}");
                Assert.Equal("A_LG", tnc.Commands.First());
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void Memobus_ReadsAndWritesRegistersAndCoils()
        {
            var mp = new MemobusPlc();
            mp.Registers[('M', 10)] = 2500;
            mp.Coils.Add(('M', 12 * 16 + 10));
            using var peer = new TcpPeer(mp.Frame);
            var project = Start(Mp(peer.Port,
                IoTag("MW10", "Int16IOTag", "MW", "10", "Int16"),
                IoTag("MW11", "Int16IOTag", "MW", "11", "Int16"),
                IoTag("MB12A", "BoolIOTag", "MB", "12A", "Boolean"),
                IoTag("MB12B", "BoolIOTag", "MB", "12B", "Boolean")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Mp.MW10")) == 2500 && (bool)io.ReadIOTag("IO.Mp.MB12A") && !(bool)io.ReadIOTag("IO.Mp.MB12B")),
                    $"{io.ReadIOTag("IO.Mp.MW10")} {io.ReadIOTag("IO.Mp.MB12A")}");
                Assert.True(io.WriteIOTag("IO.Mp.MW11", 321));
                Assert.True(io.WriteIOTag("IO.Mp.MB12B", true));
                Assert.True(WaitFor(() => mp.Registers.TryGetValue(('M', 11), out var v) && v == 321 && mp.Coils.Contains(('M', 12 * 16 + 11))));
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Mp.MW11")) == 321 && (bool)io.ReadIOTag("IO.Mp.MB12B")));
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void Mewtocol_OverPtyPair_ReadsAndWritesDataRegistersAndRelays()
        {
            var fp = new Mewtocol();
            fp.Words["DT100"] = 0x1234;
            fp.Words["R1"] = 1 << 2;
            using var peer = new PtyPeer(Peer.Lines((byte)'\r', fp.Answer));
            var project = Start(Fp(peer.ComPort,
                IoTag("DT100", "Int16IOTag", "DT", "100", "Int16"),
                IoTag("DT101", "Int16IOTag", "DT", "101", "Int16"),
                IoTag("R12", "BoolIOTag", "R", "12", "Boolean"),
                IoTag("R13", "BoolIOTag", "R", "13", "Boolean")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Fp.DT100")) == 0x1234 && (bool)io.ReadIOTag("IO.Fp.R12") && !(bool)io.ReadIOTag("IO.Fp.R13")),
                    $"{io.ReadIOTag("IO.Fp.DT100")} {io.ReadIOTag("IO.Fp.R12")}");
                Assert.True(io.WriteIOTag("IO.Fp.DT101", 4660));
                Assert.True(io.WriteIOTag("IO.Fp.R13", true));
                Assert.True(WaitFor(() => fp.Words.TryGetValue("DT101", out var v) && v == 4660 && fp.Words["R1"] == ((1 << 2) | (1 << 3))));
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Fp.DT101")) == 4660 && (bool)io.ReadIOTag("IO.Fp.R13")));
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void Mewtocol_WritesBitOfDataRegister_ChangesOnlyThatBit()
        {
            var fp = new Mewtocol();
            fp.Words["DT100"] = 0x0101;
            using var peer = new PtyPeer(Peer.Lines((byte)'\r', fp.Answer));
            var project = Start(Fp(peer.ComPort,
                IoTag("DT100_3", "BoolIOTag", "DT_Bit", "100", "Boolean", bitNo: "3"),
                IoTag("DT100_8", "BoolIOTag", "DT_Bit", "100", "Boolean", bitNo: "8")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => (bool)io.ReadIOTag("IO.Fp.DT100_8") && !(bool)io.ReadIOTag("IO.Fp.DT100_3")), $"{io.ReadIOTag("IO.Fp.DT100_8")}");
                Assert.True(io.WriteIOTag("IO.Fp.DT100_3", true));
                Assert.True(WaitFor(() => fp.Words["DT100"] == 0x0109), $"DT100={fp.Words["DT100"]:X4}");
                Assert.True(io.WriteIOTag("IO.Fp.DT100_8", false));
                Assert.True(WaitFor(() => fp.Words["DT100"] == 0x0009), $"DT100={fp.Words["DT100"]:X4}");
            }
            finally
            {
                project.Stop();
            }
        }

        /// <summary>A Weiss chamber at the peer's port, with the actual temperature tag.</summary>
        static JObject Weiss(int port) => Device(Cls("ZALVIRIO.SCADA.IO.SellaRen.Weiss.WeissDevice", "ZALVIRIO.SCADA.IO.SellaRen"), "Weiss", "Weiss",
            new JObject
            {
                ["ClassType"] = Cls("ZALVIRIO.SCADA.IO.SellaRen.Weiss.WeissConfig", "ZALVIRIO.SCADA.IO.SellaRen"),
                ["HostIp"] = "127.0.0.1",
                ["Port"] = port
            },
            new JObject { ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.VirtualChannel,ZALVIRIO.SCADA.IOCore.dll", ["Name"] = "V1" },
            IoTag("TEMPERATURE_ACTUAL_VALUE", "StringIOTag", "1", "11004", "String", exAddress: "1", tagType: "Variable"));

        [Fact]
        public void Weiss_ReadsChamberValuesOverItsOwnConnections()
        {
            using var peer = new TcpPeer(Peer.Lines(0x0D, line =>
            {
                var fields = line.Split('?');   // 0xB6 separators read as ASCII
                return fields[0] == "11004" && fields.Length > 2 && fields[2] == "1" ? "1?23.5\r\n" : "1?0\r\n";
            }));
            var project = Start(Weiss(peer.Port));
            try
            {
                Assert.True(WaitFor(() => (string)Io(project).ReadIOTag("IO.Weiss.TEMPERATURE_ACTUAL_VALUE") == "23.5"),
                    $"{Io(project).ReadIOTag("IO.Weiss.TEMPERATURE_ACTUAL_VALUE")}");
            }
            finally
            {
                project.Stop();
            }
        }
    
        [Fact]
        public void Weiss_SilentChamber_GoesOffline()
        {
            using var peer = new TcpPeer(Peer.Lines(0x0D, line => null));
            var project = Start(Weiss(peer.Port));
            try
            {
                Assert.True(WaitFor(() => Io(project).GetDeviceStatus("IO.Weiss") == (int)ZALVIRIO.SCADA.IOCore.Device.DeviceStatus.Error, 25000),
                    $"{Io(project).GetDeviceStatus("IO.Weiss")}");
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void Micro500_OpensCipConnection_ReadsAndWritesIntegersAndBits()
        {
            var plc = new PcccPlc();
            plc.Words[(7, 5)] = 1500;
            plc.Words[(3, 0)] = 1 << 4;
            using var peer = new TcpPeer(plc.Frame);
            var project = Start(Ab(peer.Port,
                IoTag("N7_5", "Int16IOTag", "N", "5", "Int16"),
                IoTag("N7_6", "Int16IOTag", "N", "6", "Int16"),
                IoTag("B3_0_4", "BoolIOTag", "B_Bit", "0", "Boolean", bitNo: "4"),
                IoTag("B3_0_6", "BoolIOTag", "B_Bit", "0", "Boolean", bitNo: "6")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Ab.N7_5")) == 1500 && (bool)io.ReadIOTag("IO.Ab.B3_0_4") && !(bool)io.ReadIOTag("IO.Ab.B3_0_6")),
                    $"{io.ReadIOTag("IO.Ab.N7_5")} {io.ReadIOTag("IO.Ab.B3_0_4")}");
                Assert.True(io.WriteIOTag("IO.Ab.N7_6", -20));
                Assert.True(io.WriteIOTag("IO.Ab.B3_0_6", true));
                Assert.True(WaitFor(() => plc.Get(7, 6) == 0xFFEC && plc.Get(3, 0) == ((1 << 4) | (1 << 6))), $"{plc.Get(7, 6)} {plc.Get(3, 0)}");
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Ab.N7_6")) == -20 && (bool)io.ReadIOTag("IO.Ab.B3_0_6")));
            }
            finally
            {
                project.Stop();
            }
        }
    }
}
