using Newtonsoft.Json.Linq;
using Xunit;
using static ZALVIRIO.SCADA.Siemens.Tests.SiemensFixture;

namespace ZALVIRIO.SCADA.Siemens.Tests
{
    /// <summary>
    /// The S7-200 PPI driver (038) in a project loaded as the runner loads it, against a PPI slave
    /// at station 2 on a socat pty pair: request, E5, poll, data frame.
    /// </summary>
    public class PpiDriverTests
    {
        internal static JObject PpiDevice(string comPort) => Device("S7200", new JObject { ["DeviceNo"] = 2 }, SerialChannel(comPort),
            IoTag("VW4", "Int16IOTag", "VW", "4", "Int16"),
            IoTag("VW6", "Int16IOTag", "VW", "6", "Int16"),
            IoTag("VD8", "Int32IOTag", "VD", "8", "Int32", max: 100000),
            IoTag("V2_3", "BoolIOTag", "V", "2", "Boolean", "3"));

        [Fact]
        public void S7200_ReadsVMemoryOverPpi()
        {
            using var slave = new PpiSlave();
            var v = slave.Plc.Area(0x84, 1);
            v[4] = 0x04; v[5] = 0xD2;                      // VW4 = 1234
            v[6] = 0x16; v[7] = 0x2E;                      // VW6 = 5678, read with VW4
            v[8] = 0x00; v[9] = 0x01; v[10] = 0x11; v[11] = 0x70;  // VD8 = 70000
            v[2] = 0x08;                                   // V2.3
            var project = Start(PpiDevice(slave.ComPort));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => D(io.ReadIOTag("IO.Plc1.VW4")) == 1234 && D(io.ReadIOTag("IO.Plc1.VW6")) == 5678 && D(io.ReadIOTag("IO.Plc1.VD8")) == 70000
                    && (bool)io.ReadIOTag("IO.Plc1.V2_3")),
                    $"{io.ReadIOTag("IO.Plc1.VW4")} {io.ReadIOTag("IO.Plc1.VW6")} {io.ReadIOTag("IO.Plc1.VD8")} {io.ReadIOTag("IO.Plc1.V2_3")} | {string.Join("; ", slave.Plc.Log)}");
                Assert.Equal(1, Quality(project, "IO.Plc1.VW4"));
            }
            finally
            {
                project.Stop();
            }
        }
    }
}
