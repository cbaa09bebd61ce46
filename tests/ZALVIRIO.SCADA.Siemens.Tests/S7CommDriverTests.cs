using System;
using Newtonsoft.Json.Linq;
using Xunit;
using static ZALVIRIO.SCADA.Siemens.Tests.SiemensFixture;

namespace ZALVIRIO.SCADA.Siemens.Tests
{
    /// <summary>
    /// The S7comm drivers (084 S7-1200, 034 S7-300, 022 S7-200 SMART) in a project loaded as the
    /// runner loads it, against an S7 peer on 127.0.0.1: COTP connect (and setup communication),
    /// reads of DB/V, M, I and Q areas, a DB word write.
    /// </summary>
    public class S7CommDriverTests
    {
        private const byte I = 0x81, Q = 0x82, M = 0x83, DB = 0x84;

        private static void Word(byte[] mem, int at, int value)
        {
            mem[at] = (byte)(value >> 8);
            mem[at + 1] = (byte)value;
        }

        private static readonly JObject[] DbWords =
        {
            IoTag("DBW4", "Int16IOTag", "DB", "1", "Int16", exAddress: "DBW4"),
            IoTag("DBW6", "Int16IOTag", "DB", "1", "Int16", exAddress: "DBW6")
        };

        // The S7-200 SMART has no data blocks: its V memory is DB 1 on the wire.
        private static readonly JObject[] VWords =
        {
            IoTag("DBW4", "Int16IOTag", "VW", "4", "Int16"),
            IoTag("DBW6", "Int16IOTag", "VW", "6", "Int16")
        };

        internal static void ReadsAreas_WritesDbWord(string driver, JObject config, JObject[] dbWords)
        {
            using var peer = new S7Peer();
            var plc = peer.Plc;
            Word(plc.Area(DB, 1), 4, 1234);
            Word(plc.Area(M), 10, -321);
            plc.Area(M)[2] = 0x08;        // M2.3
            plc.Area(I)[0] = 0x02;        // I0.1
            plc.Area(Q)[1] = 0x20;        // Q1.5
            var project = Start(Device(driver, config, TcpChannel(peer.Port),
                dbWords[0], dbWords[1],
                IoTag("MW10", "Int16IOTag", "MW", "10", "Int16"),
                IoTag("M2_3", "BoolIOTag", "M", "2", "Boolean", "3"),
                IoTag("I0_1", "BoolIOTag", "I", "0", "Boolean", "1"),
                IoTag("Q1_5", "BoolIOTag", "Q", "1", "Boolean", "5")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Plc1.DBW4")) == 1234 && D(io.ReadIOTag("IO.Plc1.MW10")) == -321
                    && (bool)io.ReadIOTag("IO.Plc1.M2_3") && (bool)io.ReadIOTag("IO.Plc1.I0_1") && (bool)io.ReadIOTag("IO.Plc1.Q1_5")),
                    $"{io.ReadIOTag("IO.Plc1.DBW4")} {io.ReadIOTag("IO.Plc1.MW10")} {io.ReadIOTag("IO.Plc1.M2_3")} {io.ReadIOTag("IO.Plc1.I0_1")} {io.ReadIOTag("IO.Plc1.Q1_5")} | {string.Join("; ", plc.Log)}");
                Assert.Equal(1, Quality(project, "IO.Plc1.DBW4"));

                Assert.True(io.WriteIOTag("IO.Plc1.DBW6", 77));
                Assert.True(WaitFor(() => plc.Area(DB, 1)[7] == 77 && D(io.ReadIOTag("IO.Plc1.DBW6")) == 77), string.Join("; ", plc.Log));
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void S71200_ReadsDbMIQ_WritesDbWord()
        {
            ReadsAreas_WritesDbWord("S71200", new JObject { ["SLOT"] = 1 }, DbWords);
        }

        [Fact]
        public void S7300_ReadsDbMIQ_WritesDbWord()
        {
            ReadsAreas_WritesDbWord("S7300", new JObject { ["SLOT"] = 2 }, DbWords);
        }

        [Fact]
        public void S7200Smart_ReadsVMIQ_WritesVWord()
        {
            ReadsAreas_WritesDbWord("S7200Smart", new JObject(), VWords);
        }
    }
}
