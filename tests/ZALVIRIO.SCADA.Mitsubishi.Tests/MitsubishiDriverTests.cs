using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.IOCore.Tag;
using static ZALVIRIO.SCADA.Mitsubishi.Tests.PlcFixture;

namespace ZALVIRIO.SCADA.Mitsubishi.Tests
{
    /// <summary>
    /// The Mitsubishi drivers in a project loaded as the runner loads it, each against a fake PLC:
    /// MC 1E and SLMP (3E) on TCP in binary and ASCII, the FX MC dedicated protocol on TCP, the FX
    /// programming-port protocol on a socat pty pair. Each reads a word and a bit device, then
    /// writes one of each and sees it in the PLC's memory.
    /// </summary>
    public class MitsubishiDriverTests
    {
        private static void ReadWrite(JObject device, PlcMemory memory)
        {
            memory.Words("D")[0] = 1234;
            memory.Bits("M")[5] = true;
            var project = Start(device);
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Plc1.D0")) == 1234 && (bool)io.ReadIOTag("IO.Plc1.B5") && !(bool)io.ReadIOTag("IO.Plc1.B6")),
                    $"{io.ReadIOTag("IO.Plc1.D0")} {io.ReadIOTag("IO.Plc1.B5")} q={Quality(project, "IO.Plc1.D0")}");
                Assert.Equal(1, Quality(project, "IO.Plc1.D0"));

                Assert.True(io.WriteIOTag("IO.Plc1.D1", -5));
                Assert.True(io.WriteIOTag("IO.Plc1.B6", true));
                Assert.True(WaitFor(() => memory.Words("D")[1] == 0xFFFB && memory.Bits("M")[6]), $"D1={memory.Words("D")[1]} B6={memory.Bits("M")[6]}");
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Plc1.D1")) == -5 && (bool)io.ReadIOTag("IO.Plc1.B6")));
            }
            finally
            {
                project.Stop();
            }
        }

        private static JObject Tags(string driver, string type, JObject config, JObject channel) =>
            Device(driver, type, config, channel, Word("D0", "D", "0"), Word("D1", "D", "1"), Bit("B5", "M", "5"), Bit("B6", "M", "6"));

        [Theory]
        [InlineData("Bin")]
        [InlineData("ASCII")]
        public void MC1E_ReadsAndWritesWordsAndBits(string code)
        {
            using var plc = new MC1EPlc();
            ReadWrite(Tags("MC1E", "MC1E", new JObject { ["CodeType"] = code }, TcpChannel(plc.Port)), plc.Memory);
        }

        /// <summary>D100 = 0x0101 read through bits 3 and 8 of D_Bit100; writing one bit leaves the other bits of D100.</summary>
        private static void WritesWordBit(JObject device, PlcMemory memory)
        {
            memory.Words("D")[100] = 0x0101;
            var project = Start(device);
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => (bool)io.ReadIOTag("IO.Plc1.D100_8") && !(bool)io.ReadIOTag("IO.Plc1.D100_3")), $"{io.ReadIOTag("IO.Plc1.D100_8")}");
                Assert.True(io.WriteIOTag("IO.Plc1.D100_3", true));
                Assert.True(WaitFor(() => memory.Words("D")[100] == 0x0109), $"D100={memory.Words("D")[100]:X4}");
                Assert.True(io.WriteIOTag("IO.Plc1.D100_8", false));
                Assert.True(WaitFor(() => memory.Words("D")[100] == 0x0009), $"D100={memory.Words("D")[100]:X4}");
            }
            finally
            {
                project.Stop();
            }
        }

        private static JObject WordBitTags(string driver, string type, JObject config, JObject channel) =>
            Device(driver, type, config, channel, IoTagJson("D100_3", "BoolIOTag", "D_Bit", "100", "Boolean", bitNo: "3"), IoTagJson("D100_8", "BoolIOTag", "D_Bit", "100", "Boolean", bitNo: "8"));

        [Theory]
        [InlineData("Bin")]
        [InlineData("ASCII")]
        public void MC1E_WritesBitOfDataRegister_ChangesOnlyThatBit(string code)
        {
            using var plc = new MC1EPlc();
            WritesWordBit(WordBitTags("MC1E", "MC1E", new JObject { ["CodeType"] = code }, TcpChannel(plc.Port)), plc.Memory);
        }

        [Theory]
        [InlineData("Bin")]
        [InlineData("ASCII")]
        public void SLMP_ReadsAndWritesWordsAndBits(string code)
        {
            using var plc = new SlmpPlc();
            ReadWrite(Tags("SLMP", "SLMP", new JObject { ["CodeType"] = code }, TcpChannel(plc.Port)), plc.Memory);
        }

        [Theory]
        [InlineData("Bin")]
        [InlineData("ASCII")]
        public void SLMP_WritesBitOfDataRegister_ChangesOnlyThatBit(string code)
        {
            using var plc = new SlmpPlc();
            WritesWordBit(WordBitTags("SLMP", "SLMP", new JObject { ["CodeType"] = code }, TcpChannel(plc.Port)), plc.Memory);
        }

        [Fact]
        public void MC_Format1_ReadsAndWritesWordsAndBits()
        {
            using var plc = new McPlc();
            ReadWrite(Tags("MC", "MC", new JObject { ["DeviceNo"] = 0, ["MCFormats"] = "Format1" }, TcpChannel(plc.Port)), plc.Memory);
        }

        [Fact]
        public void MC_Format1_WritesBitOfDataRegister_ChangesOnlyThatBit()
        {
            using var plc = new McPlc();
            WritesWordBit(WordBitTags("MC", "MC", new JObject { ["DeviceNo"] = 0, ["MCFormats"] = "Format1" }, TcpChannel(plc.Port)), plc.Memory);
        }

        [Fact]
        public void FX_OverPtyPair_ReadsAndWritesWordsAndBits()
        {
            using var plc = new FxPlc();
            plc.SetD(0, 1234);
            plc.SetBit(0x000, 5, true);       // M5
            plc.SetBit(0x240, 8, true);       // X10 (octal)
            var project = Start(Device("FX", "FX", new JObject { ["FXType"] = "FX2N", ["CommunicationModel"] = "FXCPU" }, SerialChannel(plc.ComPort),
                Word("D0", "D", "0"), Word("D1", "D", "1"), Bit("B5", "M", "5"), Bit("B6", "M", "6"), Bit("X10", "X", "10")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Plc1.D0")) == 1234 && (bool)io.ReadIOTag("IO.Plc1.B5") && (bool)io.ReadIOTag("IO.Plc1.X10") && !(bool)io.ReadIOTag("IO.Plc1.B6")),
                    $"{io.ReadIOTag("IO.Plc1.D0")} {io.ReadIOTag("IO.Plc1.B5")} {io.ReadIOTag("IO.Plc1.X10")}");
                Assert.True(io.WriteIOTag("IO.Plc1.D1", -5));
                Assert.True(io.WriteIOTag("IO.Plc1.B6", true));
                Assert.True(WaitFor(() => plc.GetD(1) == 0xFFFB && plc.GetBit(0x000, 6)), $"D1={plc.GetD(1)}");
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Plc1.D1")) == -5 && (bool)io.ReadIOTag("IO.Plc1.B6")));
            }
            finally
            {
                project.Stop();
            }
        }
        [Fact]
        public void FX_WritesBitOfDataRegister_ChangesOnlyThatBit()
        {
            using var plc = new FxPlc();
            plc.SetD(100, 0x0101);
            var project = Start(Device("FX", "FX", new JObject { ["FXType"] = "FX2N", ["CommunicationModel"] = "FXCPU" }, SerialChannel(plc.ComPort),
                IoTagJson("D100_3", "BoolIOTag", "D_Bit", "100", "Boolean", bitNo: "3"), IoTagJson("D100_8", "BoolIOTag", "D_Bit", "100", "Boolean", bitNo: "8")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => (bool)io.ReadIOTag("IO.Plc1.D100_8") && !(bool)io.ReadIOTag("IO.Plc1.D100_3")), $"{io.ReadIOTag("IO.Plc1.D100_8")}");
                Assert.True(io.WriteIOTag("IO.Plc1.D100_3", true));
                Assert.True(WaitFor(() => plc.GetD(100) == 0x0109), $"D100={plc.GetD(100):X4}");
                Assert.True(io.WriteIOTag("IO.Plc1.D100_8", false));
                Assert.True(WaitFor(() => plc.GetD(100) == 0x0009), $"D100={plc.GetD(100):X4}");
            }
            finally
            {
                project.Stop();
            }
        }
    }

    /// <summary>
    /// Replies the drivers must refuse: an end code other than 0, a NAK, a wrong station, a bad
    /// checksum, no reply. A refused read marks the tags bad after they were good; a refused write
    /// leaves the tag's write status Bad.
    /// </summary>
    public class MitsubishiErrorTests
    {
        private static void ReadGoesBad(JObject device, System.Action spoil)
        {
            var project = Start(device);
            try
            {
                Assert.True(WaitFor(() => D(Io(project).ReadIOTag("IO.Plc1.D0")) == 42 && Quality(project, "IO.Plc1.D0") == 1));
                spoil();
                Assert.True(WaitFor(() => Quality(project, "IO.Plc1.D0") != 1), $"quality {Quality(project, "IO.Plc1.D0")}");
            }
            finally
            {
                project.Stop();
            }
        }

        private static void WriteRefused(JObject device, PlcMemory memory)
        {
            memory.Words("D")[0] = 42;
            var project = Start(device);
            try
            {
                Assert.True(WaitFor(() => Quality(project, "IO.Plc1.D0") == 1));
                var statuses = new System.Collections.Generic.List<WriteValueStatus>();
                var tag = (IIOTag)project.Objects["IO.Plc1.D1"];
                tag.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(IIOTag.WriteValueStatus)) lock (statuses) statuses.Add(tag.WriteValueStatus);
                };
                memory.EndCode = 0x56;
                Assert.True(Io(project).WriteIOTag("IO.Plc1.D1", 9));
                Assert.True(WaitFor(() => { lock (statuses) return statuses.Contains(WriteValueStatus.Bad); }), string.Join(",", statuses));
                Assert.DoesNotContain(WriteValueStatus.Good, statuses);
                Assert.Equal(0, memory.Words("D")[1]);
            }
            finally
            {
                project.Stop();
            }
        }

        [Theory]
        [InlineData("Bin")]
        [InlineData("ASCII")]
        public void SLMP_ErrorEndCode_MarksReadBad(string code)
        {
            using var plc = new SlmpPlc();
            plc.Memory.Words("D")[0] = 42;
            ReadGoesBad(Device("SLMP", "SLMP", new JObject { ["CodeType"] = code }, TcpChannel(plc.Port), Word("D0", "D", "0")), () => plc.Memory.EndCode = 0xC051);
        }

        [Fact]
        public void SLMP_NoReply_TimesOutAndMarksReadBad()
        {
            using var plc = new SlmpPlc();
            plc.Memory.Words("D")[0] = 42;
            ReadGoesBad(Device("SLMP", "SLMP", new JObject { ["CodeType"] = "Bin" }, TcpChannel(plc.Port), Word("D0", "D", "0")), () => plc.Memory.Silent = true);
        }

        [Theory]
        [InlineData("Bin")]
        [InlineData("ASCII")]
        public void MC1E_ErrorEndCode_RefusesWrite(string code)
        {
            using var plc = new MC1EPlc();
            WriteRefused(Device("MC1E", "MC1E", new JObject { ["CodeType"] = code }, TcpChannel(plc.Port), Word("D0", "D", "0"), Word("D1", "D", "1")), plc.Memory);
        }

        [Fact]
        public void MC_Nak_RefusesWrite()
        {
            using var plc = new McPlc();
            WriteRefused(Device("MC", "MC", new JObject { ["DeviceNo"] = 0 }, TcpChannel(plc.Port), Word("D0", "D", "0"), Word("D1", "D", "1")), plc.Memory);
        }

        [Fact]
        public void MC_ReplyFromOtherStation_MarksReadBad()
        {
            using var plc = new McPlc();
            plc.Memory.Words("D")[0] = 42;
            ReadGoesBad(Device("MC", "MC", new JObject { ["DeviceNo"] = 0 }, TcpChannel(plc.Port), Word("D0", "D", "0")), () => plc.Station = "05");
        }

        [Fact]
        public void MC_PlcCheckingRequestSum_AnswersRead()
        {
            using var plc = new McPlc { CheckRequestSum = true };
            plc.Memory.Words("D")[0] = 42;
            var project = Start(Device("MC", "MC", new JObject { ["DeviceNo"] = 0 }, TcpChannel(plc.Port), Word("D0", "D", "0")));
            try
            {
                Assert.True(WaitFor(() => D(Io(project).ReadIOTag("IO.Plc1.D0")) == 42 && Quality(project, "IO.Plc1.D0") == 1));
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void MC_BadChecksum_MarksReadBad()
        {
            using var plc = new McPlc();
            plc.Memory.Words("D")[0] = 42;
            ReadGoesBad(Device("MC", "MC", new JObject { ["DeviceNo"] = 0 }, TcpChannel(plc.Port), Word("D0", "D", "0")), () => plc.Memory.BadCheck = true);
        }

        [Fact]
        public void FX_BadChecksum_MarksReadBad()
        {
            using var plc = new FxPlc();
            plc.SetD(0, 42);
            ReadGoesBad(Device("FX", "FX", new JObject { ["FXType"] = "FX2N" }, SerialChannel(plc.ComPort), Word("D0", "D", "0")), () => plc.Memory.BadCheck = true);
        }
    }
}
