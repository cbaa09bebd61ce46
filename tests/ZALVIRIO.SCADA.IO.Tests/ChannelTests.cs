using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Channel.Net;

namespace ZALVIRIO.SCADA.IO.Tests
{
    /// <summary>
    /// Net channels as the IO core runs them: a Simulator device whose channel is a TCP client, a TCP
    /// server or UDP; the device's IOController opens the channel, peers run on 127.0.0.1.
    /// </summary>
    public class ChannelTests
    {
        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private static int FreeUdpPort()
        {
            using var u = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            return ((IPEndPoint)u.Client.LocalEndPoint).Port;
        }

        /// <summary>A Simulator device named name on a net channel with the given configs.</summary>
        private static Action<JObject> AddDevice(string name, JObject local, JObject remote)
        {
            return ioLink =>
            {
                var device = (JObject)ioLink["Devices"][0].DeepClone();
                device["Name"] = name;
                device["FaultConfig"] = new JObject { ["RetryInterval"] = 1 };
                device["IoTags"] = new JArray(device["IoTags"].First(t => (string)t["Name"] == "Increase").DeepClone());
                device["IoTags"][0]["LinkTagFullName"] = null;
                var channel = new JObject
                {
                    ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.Net.NetChannel,ZALVIRIO.SCADA.IOCore.dll",
                    ["Name"] = "Net1",
                    ["RemoteConfig"] = remote
                };
                if (local != null)
                    channel["LocalConfig"] = local;
                device["Channels"] = new JArray(channel);
                ((JArray)ioLink["Devices"]).Add(device);
            };
        }

        private static JObject Net(string protocol, string role, int port) => new JObject
        {
            ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.Net.NetConfig,ZALVIRIO.SCADA.IOCore.dll",
            ["Ip"] = "127.0.0.1",
            ["Port"] = port,
            ["ProtocolType"] = protocol,
            ["Role"] = role
        };

        private static NetChannel ChannelOf(IProject project, string device)
        {
            var io = (IOCommand)project.Objects["IOCommand"];
            return (NetChannel)io.GetDevcieById("IO." + device).IOController.Session;
        }

        [Fact]
        public void TcpClient_ConnectsToPeer_ErrorAndReconnectRaiseEvents()
        {
            var port = FreePort();
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            var project = IOFixture.Start(AddDevice("TcpSim", null, Net("Tcp", "Server", port)));
            var connected = IOFixture.Listen(project, "ChannelConnected");
            var errors = IOFixture.Listen(project, "ChannelError");
            var peer = listener.AcceptSocket();
            var channel = ChannelOf(project, "TcpSim");
            Assert.True(IOFixture.WaitFor(() => channel.Status == ChannelStatus.Normal));

            // Bytes flow both ways.
            Assert.True(channel.Write(Encoding.ASCII.GetBytes("ping")).IsSuccess);
            var buffer = new byte[4];
            Assert.Equal(4, peer.Receive(buffer));
            Assert.Equal("ping", Encoding.ASCII.GetString(buffer));

            // The peer goes away: the channel fails and ChannelError is raised.
            peer.Close();
            listener.Stop();
            Assert.True(IOFixture.WaitFor(() => !channel.Write(new byte[] { 1 }).IsSuccess && channel.Status == ChannelStatus.Failure));
            Assert.True(IOFixture.WaitFor(() => errors.Contains(channel.FullName)));
            var connectedBefore = connected.Count;

            // The peer comes back: the controller reopens the channel and ChannelConnected is raised.
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Assert.True(listener.Server.Poll(10_000_000, SelectMode.SelectRead));
            listener.AcceptSocket().Dispose();
            Assert.True(IOFixture.WaitFor(() => channel.Status == ChannelStatus.Normal && connected.Count > connectedBefore && connected.Last() == channel.FullName));
            project.Stop();
            listener.Stop();
        }

        [Fact]
        public void TcpServer_AcceptsLocalClient()
        {
            var port = FreePort();
            var project = IOFixture.Start(AddDevice("SrvSim", Net("Tcp", "Server", port), Net("Tcp", "Client", 0)));
            var io = (IOCommand)project.Objects["IOCommand"];
            var server = ChannelOf(project, "SrvSim");
            Assert.True(IOFixture.WaitFor(() => server.IsRunning), $"{server.Status} {server.NetHandler} {server.LocalConfig} {server.RemoteConfig}");

            using var client = new TcpClient();
            client.Connect(IPAddress.Loopback, port);
            var key = client.Client.LocalEndPoint.ToString();
            var sessions = io.GetDAQManager().Sessions;
            Assert.True(IOFixture.WaitFor(() => sessions.Values.OfType<NetChannel>().Any(c => c != ChannelOf(project, "SrvSim") && c.IsConnected)));
            var accepted = sessions.Values.OfType<NetChannel>().First(c => c != ChannelOf(project, "SrvSim") && c.IsConnected);

            client.GetStream().Write(Encoding.ASCII.GetBytes("hello"));
            Assert.True(IOFixture.WaitFor(() => accepted.Available == 5));
            var buffer = new byte[5];
            Assert.Equal(5, accepted.Read(buffer, 0, 5));
            Assert.Equal("hello", Encoding.ASCII.GetString(buffer));
            project.Stop();
        }

        [Fact]
        public void Udp_SendsToAndReceivesFromPeer()
        {
            var peerPort = FreeUdpPort();
            var localPort = FreeUdpPort();
            using var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, peerPort));
            var project = IOFixture.Start(AddDevice("UdpSim", Net("Udp", "Client", localPort), Net("Udp", "Server", peerPort)));
            var channel = ChannelOf(project, "UdpSim");
            Assert.True(IOFixture.WaitFor(() => channel.Status == ChannelStatus.Normal));

            Assert.True(channel.Write(Encoding.ASCII.GetBytes("udp?")).IsSuccess);
            IPEndPoint from = null;
            peer.Client.ReceiveTimeout = 5000;
            Assert.Equal("udp?", Encoding.ASCII.GetString(peer.Receive(ref from)));
            Assert.Equal(localPort, from.Port);

            peer.Send(Encoding.ASCII.GetBytes("udp!"), 4, from);
            Assert.True(IOFixture.WaitFor(() => channel.Available == 4));
            var buffer = new byte[4];
            Assert.Equal(4, channel.Read(buffer, 0, 4));
            Assert.Equal("udp!", Encoding.ASCII.GetString(buffer));
            project.Stop();
        }

        [Fact]
        public void UdpClient_Close_ReleasesItsPort()
        {
            var localPort = FreeUdpPort();
            var project = IOFixture.Start(AddDevice("UdpStop", Net("Udp", "Client", localPort), Net("Udp", "Server", FreeUdpPort())));
            var channel = ChannelOf(project, "UdpStop");
            Assert.True(IOFixture.WaitFor(() => channel.Status == ChannelStatus.Normal));

            Assert.True(channel.Close().IsSuccess);
            using var again = new UdpClient(new IPEndPoint(IPAddress.Loopback, localPort));
            project.Stop();
        }

        [Fact]
        public void UdpListener_ReceivesDatagramsOnItsPort()
        {
            var port = FreeUdpPort();
            var listener = new UdpSocketListener(new IPEndPoint(IPAddress.Loopback, port));
            var received = new System.Threading.ManualResetEventSlim();
            object receivedState = null;
            listener.NewClientAccepted += (source, client, state) => { receivedState = state; received.Set(); };
            Assert.True(listener.Start());
            using var peer = new UdpClient();
            peer.Send(new byte[] { 1, 2 }, 2, new IPEndPoint(IPAddress.Loopback, port));
            Assert.True(received.Wait(5000));
            Assert.Equal(new byte[] { 1, 2 }, ((object[])receivedState)[0]);
            listener.Stop();
        }

        [Fact]
        public void UdpServerChild_RepliesToThePeerThatSent()
        {
            using var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            using var configured = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            using var server = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            server.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            var handler = new UdpServerHandler((IPEndPoint)server.LocalEndPoint, (IPEndPoint)configured.Client.LocalEndPoint);
            handler.SetClientSocket(server, (IPEndPoint)peer.Client.LocalEndPoint);

            Assert.True(handler.Send(Encoding.ASCII.GetBytes("ack")).IsSuccess);
            peer.Client.ReceiveTimeout = 5000;
            IPEndPoint from = null;
            Assert.Equal("ack", Encoding.ASCII.GetString(peer.Receive(ref from)));
        }
    }
}
