using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;
using static ZALVIRIO.SCADA.Push.Tests.PushFixture;

namespace ZALVIRIO.SCADA.Push.Tests
{
    /// <summary>020 ScanReaderDevice in a loaded project, connected to a fake reader on 127.0.0.1.</summary>
    public class ScanReaderDeviceTests
    {
        private static JObject Reader(int port, string start, string end) => Device(
            "ZALVIRIO.SCADA.IO.ScanReader.ScanReaderDevice,ZALVIRIO.SCADA.IO.ScanReader.dll", "ScanReader", "Sr1",
            new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IO.ScanReader.ScanReaderConfig,ZALVIRIO.SCADA.IO.ScanReader.dll",
                ["StartChar"] = start,
                ["EndChar"] = end,
                ["StringFormat"] = "ASCII"
            },
            TcpChannel(port),
            IoTag("Barcode", "StringIOTag", "Barcode", "0", "String"));

        [Fact]
        public void BarcodesTheReaderSends_LandOnTheBarcodeTag_AndBadFramesAreDropped()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var project = Start(Reader(port, "STX", "CR_LF"));
            var io = Io(project);
            try
            {
                // The fake reader takes every connection the driver opens and sends to all of them.
                var clients = new System.Collections.Concurrent.ConcurrentBag<TcpClient>();
                new System.Threading.Thread(() => { try { while (true) clients.Add(listener.AcceptTcpClient()); } catch { } }) { IsBackground = true }.Start();
                Assert.True(WaitFor(() => !clients.IsEmpty));
                System.Threading.Thread.Sleep(500);
                void Send(string s)
                {
                    var b = Encoding.ASCII.GetBytes(s);
                    foreach (var c in clients) { try { c.GetStream().Write(b, 0, b.Length); } catch { } }
                    System.Threading.Thread.Sleep(300);
                }

                Send("\u0002AB-1234\r\n");
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Sr1.Barcode") == "AB-1234"), $"{io.ReadIOTag("IO.Sr1.Barcode")}");

                Send("XY-9\r\n");            // no start byte
                Send("\u0002XY-8\r");        // terminator cut short
                Send("\u0002CD-5678\r\n");
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Sr1.Barcode") == "CD-5678"), $"{io.ReadIOTag("IO.Sr1.Barcode")}");

                Send("\u0002EF-");          // one barcode in two reads
                Send("90\r\n");
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Sr1.Barcode") == "EF-90"), $"{io.ReadIOTag("IO.Sr1.Barcode")}");
            }
            finally
            {
                project.Stop();
                listener.Stop();
            }
        }
    }
}
