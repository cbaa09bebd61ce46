using System;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.IOCore.Tag;
using static ZALVIRIO.SCADA.OtherPlc.Tests.PlcFixture;

namespace ZALVIRIO.SCADA.OtherPlc.Tests
{
    /// <summary>
    /// Replies the drivers must refuse: the protocol's error reply, a bad frame check, no reply,
    /// a refused login. Each marks the tags of the read bad after they were good.
    /// </summary>
    public class ErrorTests
    {
        private static void GoodThenBad(JObject device, string tag, double good, Action spoil)
        {
            var project = Start(device);
            try
            {
                Assert.True(WaitFor(() => D(Io(project).ReadIOTag(tag)) == good && Quality(project, tag) == 1), $"{Io(project).ReadIOTag(tag)}");
                spoil();
                Assert.True(WaitFor(() => Quality(project, tag) != 1), $"quality {Quality(project, tag)}");
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void KV5000_ErrorReplyAndNoReply_MarkTagsBad()
        {
            var kv = new KeyenceKv();
            kv.Dm["DM5"] = 5;
            using var peer = new TcpPeer(Peer.Lines((byte)'\n', kv.Answer));
            GoodThenBad(DriverTests.Kv(peer.Port, IoTag("DM5", "Int16IOTag", "DM", "5", "Int16")), "IO.Kv.DM5", 5, () => kv.Error = true);
            kv.Error = false;
            GoodThenBad(DriverTests.Kv(peer.Port, IoTag("DM5", "Int16IOTag", "DM", "5", "Int16")), "IO.Kv.DM5", 5, () => peer.Silent = true);
        }

        [Fact]
        public void KV5000_WriteProtectedReply_MarksWriteBad()
        {
            var kv = new KeyenceKv();
            kv.Dm["DM5"] = 5;
            // The controller refuses every write with E4 (write-protected) and answers reads as usual.
            using var peer = new TcpPeer(Peer.Lines((byte)'\n', line => line.StartsWith("WRS") ? "E4\r\n" : kv.Answer(line)));
            var project = Start(DriverTests.Kv(peer.Port, IoTag("DM5", "Int16IOTag", "DM", "5", "Int16")));
            try
            {
                Assert.True(WaitFor(() => Quality(project, "IO.Kv.DM5") == 1));
                var statuses = new List<WriteValueStatus>();
                var tag = (IIOTag)project.Objects["IO.Kv.DM5"];
                tag.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(tag.WriteValueStatus)) lock (statuses) statuses.Add(tag.WriteValueStatus);
                };
                Assert.True(Io(project).WriteIOTag("IO.Kv.DM5", 9));
                Assert.True(WaitFor(() => { lock (statuses) return statuses.Contains(WriteValueStatus.Bad); }), string.Join(",", statuses));
                Assert.DoesNotContain(WriteValueStatus.Good, statuses);
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void OmronFins_EndCodeReply_MarksTagsBad()
        {
            var plc = new FinsMemory();
            plc.Words[(0x02, 7)] = 7;
            using var peer = new UdpPeer((List<byte> b, out byte[] reply) =>
            {
                reply = plc.Udp(b.ToArray());
                return b.Count;
            });
            GoodThenBad(DriverTests.Omron(peer.Port, IoTag("D7", "Int16IOTag", "D", "7", "Int16")), "IO.Om.D7", 7, () => plc.EndCode = 0x0101);
        }

        [Fact]
        public void FinsHostLink_BadFcsAndEndCode_MarkTagsBad()
        {
            var plc = new FinsMemory();
            plc.Words[(0x02, 7)] = 7;
            var badCheck = false;
            using var peer = new PtyPeer(Peer.Lines((byte)'\r', line => plc.HostLink(line, badCheck)));
            GoodThenBad(DriverTests.Fins(peer.ComPort, IoTag("D7", "Int16IOTag", "D", "7", "Int16")), "IO.Fins.D7", 7, () => badCheck = true);
            badCheck = false;
            GoodThenBad(DriverTests.Fins(peer.ComPort, IoTag("D7", "Int16IOTag", "D", "7", "Int16")), "IO.Fins.D7", 7, () => plc.EndCode = 0x1103);
        }

        [Fact]
        public void Memobus_ErrorReply_MarksTagsBad()
        {
            var mp = new MemobusPlc();
            mp.Registers[('M', 3)] = 3;
            using var peer = new TcpPeer(mp.Frame);
            GoodThenBad(DriverTests.Mp(peer.Port, IoTag("MW3", "Int16IOTag", "MW", "3", "Int16")), "IO.Mp.MW3", 3, () => mp.ErrorCode = 2);
        }

        [Fact]
        public void Mewtocol_ErrorReplyAndBadBcc_MarkTagsBad()
        {
            var fp = new Mewtocol();
            fp.Words["DT3"] = 3;
            using var peer = new PtyPeer(Peer.Lines((byte)'\r', fp.Answer));
            GoodThenBad(DriverTests.Fp(peer.ComPort, IoTag("DT3", "Int16IOTag", "DT", "3", "Int16")), "IO.Fp.DT3", 3, () => fp.ErrorCode = "61");
            fp.ErrorCode = null;
            GoodThenBad(DriverTests.Fp(peer.ComPort, IoTag("DT3", "Int16IOTag", "DT", "3", "Int16")), "IO.Fp.DT3", 3, () => fp.BadCheck = true);
        }

        [Fact]
        public void Micro500_PcccErrorStatus_MarksTagsBad()
        {
            var plc = new PcccPlc();
            plc.Words[(7, 1)] = 1;
            using var peer = new TcpPeer(plc.Frame);
            GoodThenBad(DriverTests.Ab(peer.Port, IoTag("N7_1", "Int16IOTag", "N", "1", "Int16")), "IO.Ab.N7_1", 1, () => plc.Sts = 0x10);
        }

        [Fact]
        public void Heidenhain_RefusedLogin_ReadsNothing()
        {
            var tnc = new Lsv2 { RefuseLogin = true };
            tnc.Memory[64 + 10] = 99;
            using var peer = new TcpPeer(tnc.Frame);
            var project = Start(DriverTests.Tnc(peer.Port, IoTag("B10", "Int16IOTag", "Word", "10", "Int16")));
            try
            {
                Assert.True(WaitFor(() => tnc.Commands.Contains("A_LG"), 5000));
                Thread.Sleep(5000);
                Assert.DoesNotContain("R_MB", tnc.Commands);
                Assert.NotEqual(1, Quality(project, "IO.Tnc.B10"));
            }
            finally
            {
                project.Stop();
            }
        }
    }
}
