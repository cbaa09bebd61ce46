using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.IOCore.Device;
using static ZALVIRIO.SCADA.CNC.Tests.CncFixture;

namespace ZALVIRIO.SCADA.CNC.Tests
{
    /// <summary>
    /// Fanuc (FOCAS) and Syntec (Syntec.RemoteCNC.dll) created from an IOLink device and started and
    /// stopped with the project. Their vendor libraries are stand-ins that reach no controller, so
    /// each driver's own poll thread runs up to the library call and reports the link as down.
    /// </summary>
    public class VendorLibraryTests
    {
        private static void StartsPollsAndStops(JObject device, string fullName)
        {
            var project = Start(device);
            var io = Io(project);
            BaseDevice created = io.GetDevcieById(fullName);
            try
            {
                Assert.NotNull(created);
                Assert.True(WaitFor(() => created.IsRunning, 5000), created.DeviceStatus + " " + created.ChannelStatus);
                // The poll thread got the library's "no controller" answer.
                Assert.True(WaitFor(() => created.DeviceStatus == DeviceStatus.Error, 5000), created.DeviceStatus.ToString());
            }
            finally
            {
                project.Stop();
            }
            Assert.False(created.IsRunning);
        }

        [Fact]
        public void Fanuc_FromIOLinkDevice_StartsPollsThroughFocasAndStops()
        {
            StartsPollsAndStops(Device("ZALVIRIO.SCADA.IO.CNC.Fanuc.FanucDevice,ZALVIRIO.SCADA.IO.CNC.dll", "Fanuc", "Fanuc1", new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IO.CNC.Fanuc.FanucConfig,ZALVIRIO.SCADA.IO.CNC.dll",
                ["IpAddress"] = "127.0.0.1",
                ["Port"] = 8193
            }, VirtualChannel(),
                IoTag("Parts", "DoubleIOTag", "Information.PartCount", "Double"),
                IoTag("Macro500", "DoubleIOTag", "Information.Macro[500]", "Double")), "IO.Fanuc1");
        }

        [Fact]
        public void Syntec_FromIOLinkDevice_LoadsClientLibraryByVersionStartsAndStops()
        {
            // The driver loads the client library from SyntecLib_<Version>/ in the working directory,
            // where the build puts it as the runner's publish does.
            StartsPollsAndStops(Device("ZALVIRIO.SCADA.IO.CNC.Syntec.SyntecDevice,ZALVIRIO.SCADA.IO.CNC.dll", "Syntec", "Syntec1", new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IO.CNC.Syntec.SyntecConfig,ZALVIRIO.SCADA.IO.CNC.dll",
                ["IpAddress"] = "127.0.0.1",
                ["Version"] = "V4",
                ["PollRate"] = 200
            }, VirtualChannel(),
                IoTag("Parts", "Int32IOTag", "Information.PartCount", "Int32")), "IO.Syntec1");
        }
    }
}
