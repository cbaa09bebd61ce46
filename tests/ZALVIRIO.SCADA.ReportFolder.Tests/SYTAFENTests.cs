using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using static ZALVIRIO.SCADA.ReportFolder.Tests.ReportFolderFixture;

namespace ZALVIRIO.SCADA.ReportFolder.Tests
{
    /// <summary>
    /// SYTAFEN asks a UDP peer for each tag of its model with "&lt;RegNo&gt;?" and stores the ASCII
    /// answer in the tag.
    /// </summary>
    public class SYTAFENTests
    {
        [Fact]
        public void Udp_QueryPerTag_AnswerBecomesValue()
        {
            using var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            var port = ((IPEndPoint)peer.Client.LocalEndPoint).Port;
            var asked = new ConcurrentQueue<string>();
            var running = true;
            var thread = new Thread(() =>
            {
                while (running)
                {
                    try
                    {
                        var from = new IPEndPoint(IPAddress.Any, 0);
                        var query = Encoding.ASCII.GetString(peer.Receive(ref from));
                        asked.Enqueue(query);
                        var answer = Encoding.ASCII.GetBytes(query == "TEMP?" ? "25.5" : query == "MODE?" ? "AUTO" : "0");
                        peer.Send(answer, answer.Length, from);
                    }
                    catch (Exception)
                    {
                    }
                }
            }) { IsBackground = true };
            thread.Start();
            var project = Start("SYTAFEN", "D1", new { IP = "127.0.0.1", Port = port.ToString(), ScanRate = 50 });
            try
            {
                Assert.True(WaitFor(() => Text(project, "IO.D1.TEMP") == "25.5" && Text(project, "IO.D1.MODE") == "AUTO", 10000),
                    $"{Text(project, "IO.D1.TEMP")} {Text(project, "IO.D1.MODE")} asked: {string.Join(",", asked)}");
                Assert.Contains("TEMP?", asked);
            }
            finally
            {
                running = false;
                project.Stop();
            }
        }
    }
}
