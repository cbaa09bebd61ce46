using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Alarm;
using static ZALVIRIO.SCADA.Push.Tests.PushFixture;

namespace ZALVIRIO.SCADA.Push.Tests
{
    /// <summary>
    /// 008 NPM LNB and 018 NXT host interface in a loaded project: the driver listens on 127.0.0.1,
    /// the test connects as the machine and sends its messages.
    /// </summary>
    public class ListenDeviceTests
    {
        private static void Send(TcpClient machine, byte[] frame)
        {
            machine.GetStream().Write(frame, 0, frame.Length);
            System.Threading.Thread.Sleep(200);
        }

        /// <summary>NXT: 4-byte big-endian length, then the command as CommandWarp frames it (STX, text, ETX).</summary>
        private static byte[] NxtFrame(string text)
        {
            var body = new byte[] { 0x02 }.Concat(Encoding.ASCII.GetBytes(text)).Concat(new byte[] { 0x03 }).ToArray();
            return BitConverter.GetBytes(body.Length).Reverse().Concat(body).ToArray();
        }

        /// <summary>NPM: 0x01 and 7 ASCII digits of the XML length, the XML, one end byte.</summary>
        private static byte[] NpmFrame(string command, string element)
        {
            var xml = Encoding.ASCII.GetBytes($"<root><Header><CommandName>{command}</CommandName><ResultCode>0</ResultCode></Header><{command}><Element>{element}</Element></{command}></root>");
            return Encoding.ASCII.GetBytes("\u0001" + xml.Length.ToString("D7")).Concat(xml).Concat(new byte[] { 0x00 }).ToArray();
        }

        [Fact]
        public void Nxt_MachineMessagesLandOnTagsByCommandAndField_AndAnUnparsableOneIsDropped()
        {
            int port = FreePort();
            var project = Start(Device(
                "ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface.BrilaNixNXTHostInterfaceDevice,ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface.dll", "BrilaNixNXTHostInterface", "Nxt1",
                new JObject { ["ClassType"] = "ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface.BrilaNixNXTHostInterfaceDeviceConfig,ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface.dll" },
                ListenChannel(port),
                IoTag("State", "StringIOTag", "MCSTATECHANGE", "CurrentStatus", "String"),
                IoTag("Machine", "StringIOTag", "MCSTATECHANGE", "MachineName", "String"),
                IoTag("HeadMachine", "StringIOTag", "HEADUSAGE", "MachineName", "String"),
                IoTag("Program", "StringIOTag", "AUTOPGCHANGE", "ProgramName", "String"),
                IoTag("ProgramError", "StringIOTag", "AUTOPGCHANGE_ACK", "ErrorCode", "String")));
            var io = Io(project);
            try
            {
                using var machine = ConnectMachine(port);
                Send(machine, NxtFrame("MCSTATECHANGE\t1\t202403-05140709\tLINE1\tNXT-M3\t2\tIDLE\tRUN"));
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Nxt1.State") == "RUN"), $"{io.ReadIOTag("IO.Nxt1.State")}");
                Assert.Equal("NXT-M3", (string)io.ReadIOTag("IO.Nxt1.Machine"));

                // A time the message cannot parse drops that frame; the next one still lands.
                Send(machine, NxtFrame("MCSTATECHANGE\t2\tyesterday\tLINE1\tNXT-BAD\t2\tRUN\tERR"));
                Send(machine, NxtFrame("MCSTATECHANGE\t3\t202403-05140811\tLINE1\tNXT-M3\t2\tRUN\tSTOP"));
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Nxt1.State") == "STOP"), $"{io.ReadIOTag("IO.Nxt1.State")}");
                Assert.Equal("NXT-M3", (string)io.ReadIOTag("IO.Nxt1.Machine"));

                // A body that comes in a later read than its length still lands.
                var split = NxtFrame("MCSTATECHANGE\t4\t202403-05140912\tLINE1\tNXT-M3\t2\tSTOP\tIDLE");
                Send(machine, split.Take(4).ToArray());
                Send(machine, split.Skip(4).ToArray());
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Nxt1.State") == "IDLE"), $"{io.ReadIOTag("IO.Nxt1.State")}");

                // Messages that carry the line name before the machine name, as their Encoding writes them.
                Send(machine, NxtFrame("HEADUSAGE\t5\t202403-05141000\tLINE1\tNXT-M4\t3\t0"));
                Send(machine, NxtFrame("AUTOPGCHANGE\t6\t202403-05141100\tLINE1\tNXT-M3\t2\t1\tSRV1\tPROG-B\t30\t"));
                Send(machine, NxtFrame("AUTOPGCHANGE_ACK\t7\tNG\tLINE1\tNXT-M3\t2\t1\tPROG-B\tPROG-B\tAPI1\tERR0001"));
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Nxt1.ProgramError") == "ERR0001"), $"{io.ReadIOTag("IO.Nxt1.ProgramError")}");
                Assert.Equal("NXT-M4", (string)io.ReadIOTag("IO.Nxt1.HeadMachine"));
                Assert.Equal("PROG-B", (string)io.ReadIOTag("IO.Nxt1.Program"));

                // The 14-digit time the encoders write lands too.
                Send(machine, NxtFrame("MCSTATECHANGE\t8\t20240305141212\tLINE1\tNXT-M3\t2\tIDLE\tRUN"));
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Nxt1.State") == "RUN"), $"{io.ReadIOTag("IO.Nxt1.State")}");
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void Npm_PartsEventLandsOnTag_AndMachineEventRaisesAnAlarmRecord()
        {
            int port = FreePort();
            var project = Start(Device(
                "ZALVIRIO.SCADA.IO.NPMLNB.NPMLNBDevice,ZALVIRIO.SCADA.IO.NPMLNB.dll", "NPMLNB", "Npm1",
                new JObject { ["ClassType"] = "ZALVIRIO.SCADA.IO.NPMLNB.NPMLNBDeviceConfig,ZALVIRIO.SCADA.IO.NPMLNB.dll" },
                ListenChannel(port),
                IoTag("Reel", "StringIOTag", "PartsEvent", "ReelID", "String")));
            var io = Io(project);
            var alarms = (AlarmCommand)project.Objects["AlarmCommand"];
            try
            {
                using var machine = ConnectMachine(port);
                Send(machine, NpmFrame("PartsEvent", "<MCNo>3</MCNo><Parts>R-100</Parts><ReelID>REEL-42</ReelID>"));
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Npm1.Reel") == "REEL-42"), $"{io.ReadIOTag("IO.Npm1.Reel")}");

                var sub = alarms.SubscribeAlarm();
                Send(machine, NpmFrame("MachineEvent", "<MCNo>3</MCNo><EventCode>1201</EventCode><EventDetailCode>7</EventDetailCode>"));
                Assert.True(WaitFor(() => alarms.GetAllAlarmRecords(sub).Any(r => r.LinkAlarmPath == "Alarm.IO.Npm1" && r.AlarmContent == "1201-7")),
                    string.Join(";", alarms.GetAllAlarmRecords(sub).Select(r => $"{r.LinkAlarmPath} {r.AlarmContent}")));
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void Npm_FrameArrivingInTwoParts_LandsOnTag()
        {
            int port = FreePort();
            var project = Start(Device(
                "ZALVIRIO.SCADA.IO.NPMLNB.NPMLNBDevice,ZALVIRIO.SCADA.IO.NPMLNB.dll", "NPMLNB", "Npm1",
                new JObject { ["ClassType"] = "ZALVIRIO.SCADA.IO.NPMLNB.NPMLNBDeviceConfig,ZALVIRIO.SCADA.IO.NPMLNB.dll" },
                ListenChannel(port),
                IoTag("Reel", "StringIOTag", "PartsEvent", "ReelID", "String")));
            var io = Io(project);
            try
            {
                using var machine = ConnectMachine(port);
                // The length prefix and the start of the body first, the rest of the body later.
                var frame = NpmFrame("PartsEvent", "<MCNo>3</MCNo><Parts>R-100</Parts><ReelID>REEL-43</ReelID>");
                Send(machine, frame.Take(40).ToArray());
                Send(machine, frame.Skip(40).ToArray());
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Npm1.Reel") == "REEL-43"), $"{io.ReadIOTag("IO.Npm1.Reel")}");
            }
            finally
            {
                project.Stop();
            }
        }
    }
}
