using System;
using System.Collections.Generic;
using System.Text;
using Xunit;
using static ZALVIRIO.SCADA.Meters.Tests.MetersFixture;
using static ZALVIRIO.SCADA.Meters.Tests.MeterDriverTests;

namespace ZALVIRIO.SCADA.Meters.Tests
{
    /// <summary>
    /// Answers the meter drivers must refuse or report: a reply that does not parse, a wrong
    /// identifier, no reply, a packet of another station; a reading of no known name is skipped.
    /// </summary>
    public class MeterErrorTests
    {
        private static void GoodThenBad(Common.IProject project, string tag, Action spoil)
        {
            try
            {
                Assert.True(WaitFor(() => Quality(project, tag) == 1), $"good first: {Quality(project, tag)}");
                spoil();
                Assert.True(WaitFor(() => Quality(project, tag) != 1), $"then bad: {Quality(project, tag)}");
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void PW3335_UnknownFieldInReply_KnownReadingsStillLand()
        {
            using var meter = HiokiMeter(() => "U +100.02E+0;XYZ +1.0E+0");
            var project = Start(Pw3335(meter.Port, IoTag("U", "DoubleIOTag", "Voltag(V)", "0")));
            try
            {
                Assert.True(WaitFor(() => D(Io(project).ReadIOTag("IO.Pw5.U")) == 100.02 && Quality(project, "IO.Pw5.U") == 1), $"{Io(project).ReadIOTag("IO.Pw5.U")}");
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void EapSocket_ReplyNotJson_FailsTheRead()
        {
            var reply = "{\"State\":\"RUN\"}";
            using var machine = EapMachine(_ => reply);
            GoodThenBad(Start(Eap(machine.Port, IoTag("State", "StringIOTag", "Status", "State"))), "IO.Eap1.State",
                () => reply = "<State>RUN");
        }

        [Fact]
        public void DalneNia_VolumeNotDecimal_FailsTheRead()
        {
            var volume = "000012345678";
            using var meter = new TcpPeer
            {
                FrameLength = b => b.Count >= 8 ? 8 : 0,
                Reply = r => DalneNiaReply(5, 1f, 2f, 300, volume)
            };
            GoodThenBad(Start(DalneNia(meter.Port, IoTag("标况流量", "FloatIOTag", "D", "10"))), "IO.Dn1.标况流量",
                () => volume = "0000123456AB");
        }

        [Fact]
        public void DalneNia_NoReply_TimesOutAndMarksTagsBad()
        {
            var silent = false;
            using var meter = new TcpPeer
            {
                FrameLength = b => b.Count >= 8 ? 8 : 0,
                Reply = r => silent ? null : DalneNiaReply(5, 1f, 2f, 300, "000000000001")
            };
            GoodThenBad(Start(DalneNia(meter.Port, IoTag("温度", "FloatIOTag", "D", "14"))), "IO.Dn1.温度",
                () => silent = true);
        }

        [Fact]
        public void Dlt645_ReplyWithOtherIdentifier_FailsTheRead()
        {
            var wrong = false;
            var values = new Dictionary<string, byte[]> { [Di(2, 1, 1, 0)] = new byte[] { 0x05, 0x22 } };
            using var meter = Dlt645Meter(values, di => wrong ? new byte[] { di[0], (byte)(di[1] + 1), di[2], di[3] } : di);
            GoodThenBad(Start(Dlt645(meter.Port, IoTag("Ua", "DoubleIOTag", "A相电压", "0"))), "IO.Em1.Ua",
                () => wrong = true);
        }

        [Fact]
        public void Hj212_PacketOfAnotherStation_IsIgnored()
        {
            using var station = new TcpPeer();
            var project = Start(Hj212(station.Port, "MN001", IoTag("COD", "DoubleIOTag", "Rtd", "2011", "w01018")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => station.Clients == 1));
                Assert.True(WaitFor(() =>
                {
                    station.Send(Hj212Packet(RealTime("MN001", "10", "1")));
                    return WaitFor(() => D(io.ReadIOTag("IO.Env1.COD")) == 10, 300);
                }));
                station.Send(Hj212Packet(RealTime("MN999", "20", "1")));
                station.Send(Hj212Packet(RealTime("MN001", "30", "1")));
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Env1.COD")) == 30));
                // The 20 of MN999 was never taken: frames are handled in order.
                station.Send(Hj212Packet(RealTime("MN999", "40", "1")));
                System.Threading.Thread.Sleep(500);
                Assert.Equal(30, D(io.ReadIOTag("IO.Env1.COD")));
            }
            finally
            {
                project.Stop();
            }
        }
    }
}
