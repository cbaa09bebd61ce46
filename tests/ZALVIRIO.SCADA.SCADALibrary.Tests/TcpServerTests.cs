using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SCADA.Comm;
using Xunit;

namespace ZALVIRIO.SCADA.SCADALibrary.Tests
{
    /// <summary>
    /// 047's TcpServer reading its clients itself and cutting their bytes into messages by its
    /// ResponseInfo, with a client on 127.0.0.1.
    /// </summary>
    public class TcpServerTests
    {
        [Fact]
        public void MessageSplitAcrossTwoSegments_IsReceivedWhole()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            using var server = new TcpServer(port, new ResponseInfo(ResponseType.Length) { Length = 4 });
            var messages = new List<byte[]>();
            server.DataReceived += (s, e) => { lock (messages) messages.Add(e.ReceivedData.ToArray()); };

            using var client = new TcpClient();
            client.NoDelay = true;
            client.Connect(IPAddress.Loopback, port);
            client.Client.Send(new byte[] { 1, 2 });
            Thread.Sleep(300);
            client.Client.Send(new byte[] { 3, 4 });

            for (int i = 0; i < 100 && messages.Count == 0; i++) Thread.Sleep(20);
            lock (messages)
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, Assert.Single(messages));
        }

        [Fact]
        public void GetSocket_ReturnsOnlyTheRequestedAddressClient()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            using var server = new TcpServer(port);

            // 127.0.0.10 connects first, so it is the oldest session whose text starts with 127.0.0.1.
            using var other = new TcpClient(new IPEndPoint(IPAddress.Parse("127.0.0.10"), 0));
            other.Connect(IPAddress.Loopback, port);
            SpinWait.SpinUntil(() => server.GetSocket("127.0.0.10", 0) != null, 5000);
            using var client = new TcpClient(new IPEndPoint(IPAddress.Loopback, 0));
            client.Connect(IPAddress.Loopback, port);
            SpinWait.SpinUntil(() => server.GetSocket("127.0.0.1", 0) != null, 5000);

            var socket = server.GetSocket("127.0.0.1", 0);
            Assert.Equal(client.Client.LocalEndPoint, socket?.RemoteEndPoint);
        }
    }
}
