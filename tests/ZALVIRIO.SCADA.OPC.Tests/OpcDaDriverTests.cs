using System;
using System.Diagnostics;
using Newtonsoft.Json.Linq;
using Xunit;
using static ZALVIRIO.SCADA.OPC.Tests.OpcFixture;

namespace ZALVIRIO.SCADA.OPC.Tests
{
    /// <summary>
    /// The OPC DA driver (082 OpcDaDevice through its OPCServer wrapper) in a project loaded as the
    /// runner loads it, against the OPC DA server stand-in started as the README says
    /// (dotnet OpcDaServer.dll host ProgId item=value ..., items set on its standard input).
    /// </summary>
    public class OpcDaDriverTests
    {
        private const string DeviceClass = "ZALVIRIO.SCADA.IO.OPCDA.OpcDaDevice,ZALVIRIO.SCADA.IO.OPCDA.dll";

        [Fact]
        public void ServerItemsReachTheTags_ChangesFollow_AnUnknownItemIsBad()
        {
            using var server = Process.Start(new ProcessStartInfo("dotnet", "OpcDaServer.dll 127.0.0.1 Test.DaServer Channel1.Dev.Temp=12.5 Channel1.Dev.Run=true")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            try
            {
                Assert.StartsWith("OPC DA server", server.StandardOutput.ReadLine());
                var project = Start(Device(DeviceClass, "OPCDA", "Da1", new JObject
                {
                    ["ClassType"] = "ZALVIRIO.SCADA.IO.OPCDA.OpcDAConfig,ZALVIRIO.SCADA.IO.OPCDA.dll",
                    ["ServerHost"] = "127.0.0.1",
                    ["ProgramId"] = "Test.DaServer",
                    ["Name"] = "Da"
                }, VirtualChannel(),
                    IoTag("Temp", "DoubleIOTag", "Channel1.Dev.Temp", "Double", "ReadOnly"),
                    IoTag("Run", "BoolIOTag", "Channel1.Dev.Run", "Boolean", "ReadOnly"),
                    IoTag("Gone", "DoubleIOTag", "Channel1.Dev.Gone", "Double", "ReadOnly")), "IO.sproj");
                var io = Io(project);
                try
                {
                    // Values set before the connection come with the refresh the watchdog asks for.
                    Assert.True(WaitFor(() => Convert.ToDouble(io.ReadIOTag("IO.Da1.Temp")) == 12.5 && (bool)io.ReadIOTag("IO.Da1.Run")),
                        $"{io.ReadIOTag("IO.Da1.Temp")} {io.ReadIOTag("IO.Da1.Run")}");
                    Assert.Equal(1, Quality(project, "IO.Da1.Temp"));
                    Assert.NotEqual(1, Quality(project, "IO.Da1.Gone"));

                    server.StandardInput.WriteLine("Channel1.Dev.Temp=13.75");
                    Assert.True(WaitFor(() => Convert.ToDouble(io.ReadIOTag("IO.Da1.Temp")) == 13.75));
                }
                finally
                {
                    project.Stop();
                }
            }
            finally
            {
                server.Kill();
            }
        }
    }
}
