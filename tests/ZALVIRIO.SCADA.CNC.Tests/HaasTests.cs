using System;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using static ZALVIRIO.SCADA.CNC.Tests.CncFixture;

namespace ZALVIRIO.SCADA.CNC.Tests
{
    /// <summary>
    /// The Haas driver (004 HaasDevice) in a project loaded as the runner loads it, against a fake
    /// controller answering its Q-codes over TCP on 127.0.0.1 and over a socat pty pair (RS-232).
    /// </summary>
    public class HaasTests
    {
        private const string DeviceClass = "ZALVIRIO.SCADA.IO.CNC.Haas.HaasDevice,ZALVIRIO.SCADA.IO.CNC.dll";

        internal static JObject HaasDevice(string model, JObject channel) =>
            Device(DeviceClass, "Haas", "Haas1", new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IO.CNC.Haas.HaasConfig,ZALVIRIO.SCADA.IO.CNC.dll",
                ["CommunicationModel"] = model
            }, channel,
                IoTag("Status", "StringIOTag", "Information.Status", "String"),
                IoTag("Parts", "Int32IOTag", "Information.PartCount", "Int32"),
                IoTag("Mode", "StringIOTag", "Information.Mode", "String"),
                IoTag("Spindle", "StringIOTag", "Information.ActSpindle", "String"));

        private static void ReadsStatusAndCounters(IProject project, HaasController controller)
        {
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => ((string)io.ReadIOTag("IO.Haas1.Status")).Trim() == "IDLE"
                    && Convert.ToInt32(io.ReadIOTag("IO.Haas1.Parts")) == 17
                    && (string)io.ReadIOTag("IO.Haas1.Mode") == "MEM"
                    && (string)io.ReadIOTag("IO.Haas1.Spindle") == "1200.000000"),
                    $"{io.ReadIOTag("IO.Haas1.Status")} {io.ReadIOTag("IO.Haas1.Parts")} {io.ReadIOTag("IO.Haas1.Mode")} {io.ReadIOTag("IO.Haas1.Spindle")}");
                Assert.Equal(1, Quality(project, "IO.Haas1.Parts"));

                // The machine finishes a part and starts the next cycle; the ">STATUS" form of Q500 is read too.
                lock (controller.Answers)
                {
                    controller.Answers["Q402"] = ">M30 #1, 18";
                    controller.Answers["Q500"] = ">STATUS BUSY";
                }
                Assert.True(WaitFor(() => Convert.ToInt32(io.ReadIOTag("IO.Haas1.Parts")) == 18
                    && (string)io.ReadIOTag("IO.Haas1.Status") == "BUSY"),
                    $"{io.ReadIOTag("IO.Haas1.Status")} {io.ReadIOTag("IO.Haas1.Parts")}");
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void Ethernet_ReadsStatusPartCountModeAndSpindle()
        {
            using var haas = new TcpHaas();
            ReadsStatusAndCounters(Start(HaasDevice("Ethernet", TcpChannel(haas.Port))), haas.Controller);
        }

        [Fact]
        public void Rs232_OverPtyPair_ReadsStatusPartCountModeAndSpindle()
        {
            using var haas = new SerialHaas();
            ReadsStatusAndCounters(Start(HaasDevice("EIA232", SerialChannel(haas.ComPort))), haas.Controller);
        }
    }

    /// <summary>
    /// Replies the Haas driver must refuse: a Q500 reply in neither known form, and no reply at all.
    /// Each marks the tag bad after it was good.
    /// </summary>
    public class HaasErrorTests
    {
        private static void GoodThenBad(Action<HaasController> spoil)
        {
            using var haas = new TcpHaas();
            var project = Start(HaasTests.HaasDevice("Ethernet", TcpChannel(haas.Port)));
            try
            {
                Assert.True(WaitFor(() => Quality(project, "IO.Haas1.Status") == 1));
                spoil(haas.Controller);
                Assert.True(WaitFor(() => Quality(project, "IO.Haas1.Status") != 1), $"quality {Quality(project, "IO.Haas1.Status")}");
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void UnknownStatusReply_MarksStatusBad()
        {
            GoodThenBad(c => { lock (c.Answers) c.Answers["Q500"] = ">INVALID COMMAND"; });
        }

        [Fact]
        public void SilentController_MarksStatusBad()
        {
            GoodThenBad(c => c.Silent = true);
        }
    }
}
