using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;
using static ZALVIRIO.SCADA.Push.Tests.PushFixture;

namespace ZALVIRIO.SCADA.Push.Tests
{
    /// <summary>046 OrboTechLDIDevice in a loaded project, connected to a fake LDI machine on 127.0.0.1.</summary>
    public class OrboTechLDIDeviceTests
    {
        private static JObject Ldi(int port) => Device(
            "ZALVIRIO.SCADA.IO.EAP.OrboTechLDI.OrboTechLDIDevice,ZALVIRIO.SCADA.IO.EAP.OrboTechLDI.dll", "OrboTechLDI", "Ldi1",
            new JObject { ["ClassType"] = "ZALVIRIO.SCADA.IO.EAP.OrboTechLDI.OrboTechLDIConfig,ZALVIRIO.SCADA.IO.EAP.OrboTechLDI.dll" },
            TcpChannel(port),
            // Register = event name, RegNo = path in the message.
            IoTag("Status", "StringIOTag", "response", "data/response/status", "String"),
            IoTag("ReferTo", "StringIOTag", "response", "data/response/refer_to", "String"));

        /// <summary>0x02, "10" + type + 6-digit id + 7-digit body length, the XML body, 0x03.</summary>
        private static byte[] Frame(int id, string msgName, string body)
        {
            var xml = "<message><header><msg_name>" + msgName + "</msg_name><time>2026-Dec-13 10:00:00.000</time>" +
                      "<machine_type>LDI</machine_type><from>ldi7</from><to>MES</to><msg_type>request</msg_type></header>" +
                      "<data>" + body + "</data></message>";
            var b = Encoding.UTF8.GetBytes(xml);
            var frame = new List<byte> { 0x02 };
            frame.AddRange(Encoding.ASCII.GetBytes("10Pri" + id.ToString("D6") + b.Length.ToString("D7")));
            frame.AddRange(b);
            frame.Add(0x03);
            return frame.ToArray();
        }

        /// <summary>Reads one frame up to 0x03 and returns its text (header + XML).</summary>
        private static string ReadFrame(NetworkStream s)
        {
            var bytes = new List<byte>();
            int b;
            while ((b = s.ReadByte()) >= 0 && b != 0x03)
                bytes.Add((byte)b);
            return Encoding.UTF8.GetString(bytes.ToArray());
        }

        [Fact]
        public void HandshakeIsAnsweredWithSync_AndPushedEventsFillTheirTags()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var project = Start(Ldi(port));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => listener.Pending()));
                using var client = listener.AcceptTcpClient();
                client.ReceiveTimeout = 5000;
                var s = client.GetStream();

                // The host opens with its handshake.
                Assert.Contains("<msg_name>handshake</msg_name>", ReadFrame(s));

                // The machine's handshake is answered with sync, addressed to the machine's own id.
                var hs = Frame(1, "handshake", "<handshake><schema_version_major>1</schema_version_major><schema_version_minor>5</schema_version_minor></handshake>");
                s.Write(hs, 0, hs.Length);
                var sync = ReadFrame(s);
                Assert.Contains("<msg_name>sync</msg_name>", sync);
                Assert.Contains("<to>ldi7</to>", sync);

                var ev = Frame(2, "response", "<response><refer_to>start_batch</refer_to><status>OK</status></response>");
                s.Write(ev, 0, ev.Length);
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Ldi1.Status") == "OK"), $"{io.ReadIOTag("IO.Ldi1.Status")}");
                Assert.Equal("start_batch", (string)io.ReadIOTag("IO.Ldi1.ReferTo"));
            }
            finally
            {
                project.Stop();
                listener.Stop();
            }
        }
    }
}
