using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using static ZALVIRIO.SCADA.SCADALibraryDrivers.Tests.DriverProject;

namespace ZALVIRIO.SCADA.SCADALibraryDrivers.Tests
{
    /// <summary>
    /// 066 CDT: a telecontrol unit on 127.0.0.1 pushes frames cyclically; the driver decodes the
    /// info words onto the tags whose Register+RegNo name them.
    /// </summary>
    public class CDTTests
    {
        private static readonly byte[] Sync = { 0xEB, 0x90, 0xEB, 0x90, 0xEB, 0x90 };

        private static byte[] Frame(byte[] sync, params byte[][] words)
        {
            var frame = new List<byte>(sync) { 0x71, 0x61, (byte)words.Length, 0x01, 0x00, 0x00 };
            foreach (var w in words)
                frame.AddRange(w.Concat(new byte[] { 0x00 }));
            return frame.ToArray();
        }

        /// <summary>Pushes the frames of next() every 200 ms until the link closes.</summary>
        private static Action<NetworkStream> Unit(Func<byte[]> next)
        {
            return stream =>
            {
                while (true)
                {
                    stream.Write(next());
                    Thread.Sleep(200);
                }
            };
        }

        private static JObject CdtDevice(int port, params JObject[] tags)
        {
            return Device("Cdt", "CDT", "ZALVIRIO.SCADA.IO.CDT.CDTDevice,ZALVIRIO.SCADA.IO.CDT.dll", "ZALVIRIO.SCADA.IO.CDT.CDTConfig,ZALVIRIO.SCADA.IO.CDT.dll",
                new JObject { ["IpAddress"] = "127.0.0.1", ["Port"] = port }, tags);
        }

        private static JObject DataTag(string name, string register, string regNo) => IoTagOf("Int32IOTag", name, register, regNo, "Data");

        [Fact]
        public void PushedFrames_MeasurementsStatusBitsAndCounters_ReachTags()
        {
            // Word 05: 遥测10 = 0x134 = 308, 遥测11 = 0x7FF - 0x800 = -1 (sign bit set);
            // word F0: status bits 0 and 2 set; word A1: 遥脉1 = 0x012345.
            var frame = Frame(Sync, new byte[] { 0x05, 0x34, 0x01, 0xFF, 0x0F }, new byte[] { 0xF0, 0x05, 0x00, 0x00, 0x00 }, new byte[] { 0xA1, 0x45, 0x23, 0x01, 0x00 });
            using var peer = new FakePeer(Unit(() => frame));
            var project = Start(CdtDevice(peer.Port,
                DataTag("Yc10", "遥测", "10"), DataTag("Yc11", "遥测", "11"),
                DataTag("Yx0", "遥信", "0"), DataTag("Yx1", "遥信", "1"), DataTag("Yx2", "遥信", "2"),
                DataTag("Ym1", "遥脉", "1")));
            try
            {
                var io = Io(project);
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Cdt.Yc10")) == 308 && D(io.ReadIOTag("IO.Cdt.Ym1")) == 0x012345));
                Assert.Equal(-1, D(io.ReadIOTag("IO.Cdt.Yc11")));
                Assert.Equal(new[] { 1.0, 0.0, 1.0 }, new[] { "Yx0", "Yx1", "Yx2" }.Select(t => D(io.ReadIOTag("IO.Cdt." + t))));
                Assert.Equal(1, IoTag(project, "IO.Cdt.Yc10").QualityStamp);
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void BadSyncWordDropsFrame_InvalidFlagGivesBadQuality()
        {
            var good = false;
            var badSync = Frame(new byte[] { 0xEB, 0x90, 0xEB, 0x90, 0x00, 0x00 }, new byte[] { 0x05, 0xE7, 0x03, 0x00, 0x00 });
            // 遥测10 = 5; 遥测11 has bit 7 of its high byte set (overflow/invalid);
            // 遥脉1 = 0x800 (bit 11 is part of the count); 遥脉2 has bit 31 set (invalid).
            var flagged = Frame(Sync, new byte[] { 0x05, 0x05, 0x00, 0x07, 0x80 }, new byte[] { 0xA1, 0x00, 0x08, 0x00, 0x00 }, new byte[] { 0xA2, 0x01, 0x00, 0x00, 0x80 });
            using var peer = new FakePeer(Unit(() => good ? flagged : badSync));
            var project = Start(CdtDevice(peer.Port, DataTag("Yc10", "遥测", "10"), DataTag("Yc11", "遥测", "11"), DataTag("Ym1", "遥脉", "1"), DataTag("Ym2", "遥脉", "2")));
            try
            {
                var io = Io(project);
                Thread.Sleep(1500);
                Assert.NotEqual(999, D(io.ReadIOTag("IO.Cdt.Yc10")));
                Assert.NotEqual(1, IoTag(project, "IO.Cdt.Yc10").QualityStamp);

                good = true;
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Cdt.Yc10")) == 5));
                Assert.Equal(1, IoTag(project, "IO.Cdt.Yc10").QualityStamp);
                Assert.True(WaitFor(() => IoTag(project, "IO.Cdt.Yc11").QualityStamp == 3)); // BadQuality (= BadUnknown)
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Cdt.Ym1")) == 0x800 && IoTag(project, "IO.Cdt.Ym2").QualityStamp == 3));
                Assert.Equal(1, IoTag(project, "IO.Cdt.Ym1").QualityStamp);
            }
            finally
            {
                project.Stop();
            }
        }
    }
}
