using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.SuperSocket.Command;
using ZALVIRIO.SCADA.SuperSocket.Message;
using ZALVIRIO.SCADA.SuperSocket.Rpc;

namespace ZALVIRIO.SCADA.SuperSocket.Tests
{
    public class SocketLinkTests
    {
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static SocketServer StartServer(int port, bool heartBeat = false)
        {
            var server = new SocketServer(new SocketServerConfig
            {
                Ip = "127.0.0.1", ListenPort = port, IsEnableHeartBeat = heartBeat, HeartBeatInterval = 200
            });
            Assert.True(server.Start());
            return server;
        }

        private static SocketClient Client(int port, BlockingCollection<MessageArgs> received, bool longConnection = false)
        {
            var client = new SocketClient(new SocketClientConfig { Ip = "127.0.0.1", Port = port, IsLongConnection = longConnection });
            client.MessageRecevied += (s, e) =>
            {
                if (e.AppMessage.Content != SocketServer.WelcomeMessage) received.Add(e);
            };
            return client;
        }

        private static MessageArgs Next(BlockingCollection<MessageArgs> received)
        {
            Assert.True(received.TryTake(out var e, 3000), "no message within 3 s");
            return e;
        }

        private static void WaitUntil(Func<bool> condition, string what)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(sw.ElapsedMilliseconds < 5000, what);
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// The 055 -> 091 exchange: the client sends a dictionary, the server reads it with
        /// GetObject and answers through the session it came from.
        /// </summary>
        [Fact]
        public void ClientRequest_GetsServerReply()
        {
            int port = FreePort();
            var server = StartServer(port);
            var sessions = new BlockingCollection<MessageArgs>();
            server.MessageRecevied += (s, e) =>
            {
                // The RDDC form: headers travel with the content and come back on the reply.
                if (e.SocketMessage.Headers != null)
                {
                    e.AppSession.SendWithHeaders(e.SocketMessage.Headers, "ack " + e.AppMessage.Content);
                    return;
                }
                var dic = e.AppMessage.GetObject<Dictionary<string, string>>();
                var session = ((MessageEventArgs)e).AppSession;
                session.Send(JsonHelper.JsonSerialize(new Dictionary<string, string> { { "Config", dic["Config"] + ":OK" } }));
            };
            var received = new BlockingCollection<MessageArgs>();
            var client = Client(port, received);
            try
            {
                Assert.True(client.Connect());
                client.Send<Dictionary<string, string>>(new Dictionary<string, string> { { "Config", "abc" } });

                var reply = Next(received).AppMessage.Content.JsonDeserialize<Dictionary<string, string>>();
                Assert.Equal("abc:OK", reply["Config"]);

                client.Send(new Dictionary<string, string> { { "Id", "7" } }, "x");
                var ack = Next(received);
                Assert.Equal("7", ack.SocketMessage.Headers["Id"]);
                Assert.Equal("ack x", ack.AppMessage.Content);
            }
            finally
            {
                client.DisConnect();
                server.Stop();
            }
        }

        /// <summary>
        /// The 059 Gateway exchange on its RPC port: an RpcRequest goes in, a Response with the
        /// same RequestId comes back, with the data or with an error.
        /// </summary>
        [Fact]
        public void RpcRequest_AnsweredWithResponse()
        {
            int port = FreePort();
            var server = StartServer(port);
            server.MessageRecevied += (s, e) =>
            {
                var request = e.AppMessage.GetObject<RpcRequest>();
                Response<object> result = request.RpcPara.MethodName == "Add"
                    ? new Response<object> { RequestId = request.RequestId, Data = Convert.ToInt32(request.RpcPara.Paras[0]) + Convert.ToInt32(request.RpcPara.Paras[1]) }
                    : new Response<object> { RequestId = request.RequestId, Error = new Error("Method is not found:" + request.RpcPara.MethodName, 0) };
                e.AppSession.Send(new Response<object>(result).JsonSerialize());
            };
            var received = new BlockingCollection<MessageArgs>();
            var client = Client(port, received);
            try
            {
                Assert.True(client.Connect());
                client.Send(new RpcRequest { RequestId = "1", RpcPara = new RpcPara { MethodName = "Add", Paras = new object[] { 2, 3 } } });
                var ok = Next(received).AppMessage.GetObject<Response<int>>();
                Assert.Equal("1", ok.RequestId);
                Assert.True(ok.IsSuccess);
                Assert.Equal(5, ok.Data);
                Assert.Null(ok.Error);

                client.Send(new RpcRequest { RequestId = "2", RpcPara = new RpcPara { MethodName = "Nope", Paras = new object[0] } });
                var failed = Next(received).AppMessage.GetObject<Response<object>>();
                Assert.Equal("2", failed.RequestId);
                Assert.False(failed.IsSuccess);
                Assert.True(failed.Error.SearchError("Method is not found", true));
            }
            finally
            {
                client.DisConnect();
                server.Stop();
            }
        }

        /// <summary>
        /// Rules the callers lean on: an Error makes a reply a failure (HDA sets only Error), a
        /// reply without Error contains no error (Gateway CheckPermission), and SearchError can
        /// look into InnerError.
        /// </summary>
        [Fact]
        public void Response_ErrorRules()
        {
            var hda = new Response<object>();
            Assert.True(hda.IsSuccess);
            hda.Error = new Error("query failed");
            hda.Error.InnerError = new Error("timeout");
            Assert.False(hda.IsSuccess);
            Assert.True(hda.Error.SearchError("timeout", true));
            Assert.False(hda.Error.SearchError("timeout", false));

            var ok = new Response<object> { Data = true };
            Assert.False(ok.Error.SearchError("Method is not found", true));
        }

        /// <summary>
        /// A server that goes away: the client reports the drop through Error and DisConnected;
        /// a long connection connects again once the server is back.
        /// </summary>
        [Fact]
        public void DroppedLink_RaisesError_AndLongConnectionReconnects()
        {
            int port = FreePort();
            var server = StartServer(port);
            var received = new BlockingCollection<MessageArgs>();
            var client = Client(port, received, longConnection: true);
            var errors = new BlockingCollection<SocketErrorArgs>();
            int disconnected = 0, connected = 0;
            client.Error += (s, e) => errors.Add(e);
            client.DisConnected += (s, e) => Interlocked.Increment(ref disconnected);
            client.Connected += (s, e) => Interlocked.Increment(ref connected);
            try
            {
                Assert.True(client.Connect());
                Assert.Equal(1, connected);

                server.Stop();
                Assert.True(errors.TryTake(out var error, 3000), "no Error event on the drop");
                Assert.NotNull(error.Exception);
                WaitUntil(() => !client.IsConnected && disconnected == 1, "no DisConnected after the drop");

                server = StartServer(port);
                WaitUntil(() => client.IsConnected && connected == 2, "long connection did not reconnect");
                server.MessageRecevied += (s, e) => e.AppSession.Send("pong");
                client.Send("ping");
                Assert.Equal("pong", Next(received).AppMessage.Content);
            }
            finally
            {
                client.DisConnect();
                server.Stop();
            }
        }

        /// <summary>
        /// With heartbeat on, a SocketClient (which answers heartbeats) keeps its session, and a
        /// peer that never answers is closed by the server.
        /// </summary>
        [Fact]
        public void HeartBeat_KeepsAnsweringClient_DropsSilentPeer()
        {
            int port = FreePort();
            var server = StartServer(port, heartBeat: true);
            server.MessageRecevied += (s, e) => e.AppSession.Send("pong");
            var received = new BlockingCollection<MessageArgs>();
            var client = Client(port, received);
            using var silent = new TcpClient();
            try
            {
                Assert.True(client.Connect());
                silent.Connect(IPAddress.Loopback, port);
                silent.ReceiveTimeout = 3000;
                var stream = silent.GetStream();
                var buffer = new byte[4096];
                var sw = System.Diagnostics.Stopwatch.StartNew();
                // Reads the welcome and heartbeats until the server closes the link.
                while (stream.Read(buffer, 0, buffer.Length) > 0)
                {
                    Assert.True(sw.ElapsedMilliseconds < 3000, "silent peer was not dropped");
                }
                Assert.True(sw.ElapsedMilliseconds >= 500, "silent peer dropped before three intervals");

                Assert.True(client.IsConnected);
                client.Send("ping");
                Assert.Equal("pong", Next(received).AppMessage.Content);
            }
            finally
            {
                client.DisConnect();
                server.Stop();
            }
        }
    }
}
