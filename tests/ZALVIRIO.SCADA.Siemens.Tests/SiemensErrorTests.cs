using System;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using static ZALVIRIO.SCADA.Siemens.Tests.SiemensFixture;

namespace ZALVIRIO.SCADA.Siemens.Tests
{
    /// <summary>
    /// Replies the Siemens drivers must refuse: an S7 read item with an error return code, no reply
    /// at all, a PPI frame with a wrong checksum. Each marks the tags of the read bad after they
    /// were good.
    /// </summary>
    public class SiemensErrorTests
    {
        private static void GoodThenBad(IProject project, string tag, Action spoil)
        {
            try
            {
                Assert.True(WaitFor(() => D(Io(project).ReadIOTag(tag)) == 42 && Quality(project, tag) == 1), $"{Io(project).ReadIOTag(tag)}");
                spoil();
                Assert.True(WaitFor(() => Quality(project, tag) != 1), $"quality {Quality(project, tag)}");
            }
            finally
            {
                project.Stop();
            }
        }

        private static IProject StartS7(S7Peer peer)
        {
            peer.Plc.Area(0x84, 1)[5] = 42;
            return Start(Device("S7200Smart", new JObject(), TcpChannel(peer.Port), IoTag("VW4", "Int16IOTag", "VW", "4", "Int16")));
        }

        private static IProject StartPpi(PpiSlave slave)
        {
            slave.Plc.Area(0x84, 1)[5] = 42;
            return Start(PpiDriverTests.PpiDevice(slave.ComPort));
        }

        [Fact]
        public void S7ErrorReturnCode_MarksTagsBad()
        {
            using var peer = new S7Peer();
            GoodThenBad(StartS7(peer), "IO.Plc1.VW4", () => peer.Plc.ReturnCode = 0x0A);   // object does not exist
        }

        [Fact]
        public void S7NoReply_TimesOutAndMarksTagsBad()
        {
            using var peer = new S7Peer();
            GoodThenBad(StartS7(peer), "IO.Plc1.VW4", () => peer.Plc.Silent = true);
        }

        [Fact]
        public void PpiBadChecksum_MarksTagsBad()
        {
            using var slave = new PpiSlave();
            GoodThenBad(StartPpi(slave), "IO.Plc1.VW4", () => slave.BadChecksum = true);
        }
    }
}
