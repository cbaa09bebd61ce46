using System;
using GodSharp.Opc.Da;
using Newtonsoft.Json.Linq;
using Xunit;
using static ZALVIRIO.SCADA.OPC.Tests.OpcFixture;

namespace ZALVIRIO.SCADA.OPC.Tests
{
    /// <summary>
    /// The OPC DA driver (082 OpcDaDevice through its OPCServer wrapper) in a project loaded as the
    /// runner loads it, against the stand-in DA server of the GodSharp stand-in.
    /// </summary>
    public class OpcDaDriverTests
    {
        private const string DeviceClass = "ZALVIRIO.SCADA.IO.OPCDA.OpcDaDevice,ZALVIRIO.SCADA.IO.OPCDA.dll";

        [Fact]
        public void SubscribedItems_RefreshThenChangesReachTheTags_WithTheirQuality()
        {
            var progId = "Test.DaServer." + Guid.NewGuid().ToString("N").Substring(0, 6);
            using var server = new DaServerStandIn("127.0.0.1", progId);
            server.SetItem("Channel1.Dev.Temp", 12.5);
            server.SetItem("Channel1.Dev.Run", true);
            var project = StartDevice(OpcFixture.Device(DeviceClass, "OPCDA", "Da1", new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IO.OPCDA.OpcDAConfig,ZALVIRIO.SCADA.IO.OPCDA.dll",
                ["ServerHost"] = "127.0.0.1",
                ["ProgramId"] = progId,
                ["Name"] = "Da"
            },
                IoTag("Temp", "DoubleIOTag", "Channel1.Dev.Temp", "Double", "ReadOnly"),
                IoTag("Run", "BoolIOTag", "Channel1.Dev.Run", "Boolean", "ReadOnly")));
            var io = Io(project);
            try
            {
                // Values set before the connection come with the refresh the watchdog asks for.
                Assert.True(WaitFor(() => Convert.ToDouble(io.ReadIOTag("IO.Da1.Temp")) == 12.5 && (bool)io.ReadIOTag("IO.Da1.Run")),
                    $"{io.ReadIOTag("IO.Da1.Temp")} {io.ReadIOTag("IO.Da1.Run")}");
                Assert.Equal(1, Quality(project, "IO.Da1.Temp"));

                server.SetItem("Channel1.Dev.Temp", 13.75);
                Assert.True(WaitFor(() => Convert.ToDouble(io.ReadIOTag("IO.Da1.Temp")) == 13.75));
                server.SetItem("Channel1.Dev.Temp", 14.0, GodSharp.Opc.Da.Quality.Bad);
                Assert.True(WaitFor(() => Quality(project, "IO.Da1.Temp") != 1), $"{Quality(project, "IO.Da1.Temp")}");
            }
            finally
            {
                project.Stop();
            }
        }
    }
}
