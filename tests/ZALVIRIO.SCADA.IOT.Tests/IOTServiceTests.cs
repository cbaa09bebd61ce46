using MQTTnet;
using MQTTnet.Server;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.IOT.Tests
{
    /// <summary>
    /// Runs a copy of IOTProject (TagServer + IOTServiceServer) through ServerHost against an
    /// in-process MQTT broker and a fake runner WebAPI, both on 127.0.0.1.
    /// </summary>
    public class IOTServiceTests : IDisposable
    {
        private readonly MqttServer _broker;
        private readonly IMqttClient _platform;
        private readonly FakeWebApi _webApi = new FakeWebApi();
        private readonly ConcurrentDictionary<string, JObject> _acks = new ConcurrentDictionary<string, JObject>();
        private readonly ConcurrentBag<string> _subscriptions = new ConcurrentBag<string>();
        private readonly IProject _project;

        public IOTServiceTests()
        {
            var mqttPort = FreePort();
            var factory = new MqttServerFactory();
            _broker = factory.CreateMqttServer(factory.CreateServerOptionsBuilder().WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback).WithDefaultEndpointPort(mqttPort).Build());
            _broker.ClientSubscribedTopicAsync += e =>
            {
                _subscriptions.Add(e.ClientId + " " + e.TopicFilter.Topic);
                return Task.CompletedTask;
            };
            _broker.StartAsync().GetAwaiter().GetResult();

            // The IOT platform side: listens for acks.
            _platform = new MqttClientFactory().CreateMqttClient();
            _platform.ApplicationMessageReceivedAsync += e =>
            {
                var ack = JObject.Parse(e.ApplicationMessage.ConvertPayloadToString());
                _acks[(string)ack["requestId"] ?? ""] = ack;
                return Task.CompletedTask;
            };
            _platform.ConnectAsync(new MqttClientOptionsBuilder().WithTcpServer("127.0.0.1", mqttPort).WithClientId("platform").Build()).GetAwaiter().GetResult();
            _platform.SubscribeAsync("SIIOT/ORDER/ACK").GetAwaiter().GetResult();

            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var dir = Path.Combine(Path.GetTempPath(), "iot-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "IOTProject"), "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(dir, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "IOTProject"), file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            EditJson(Path.Combine(dir, "Modules", "IOTService.scfg"), j => j["ServerConfig"]["mqttPort"] = mqttPort);
            EditJson(Path.Combine(dir, "Modules", "DataService.scfg"), j => j["DataLinks"][0]["LinkConfig"]["Port"] = _webApi.Port);

            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            _project = host.LoadProject(Path.Combine(dir, "IOT.sproj"));
            Assert.NotNull(_project);
            Assert.True(_project.Init());
            Assert.True(_project.Start());
            Assert.True(WaitFor(() => _subscriptions.Contains("GW1 SIIOT/ORDER/GW1")), "the module subscribes SIIOT/ORDER/{GatewaySN}");
        }

        public void Dispose()
        {
            _project?.Stop();
            _platform.Dispose();
            _broker.StopAsync().GetAwaiter().GetResult();
            _broker.Dispose();
            _webApi.Dispose();
        }

        [Fact]
        public void PropertyUpdateOrder_WritesMappedTag_AndIsAcked()
        {
            var ack = Order("r1", new JObject { ["ordertype"] = "propertyupdate", ["id"] = "line", ["ps"] = new JObject { ["speed"] = 42 } });

            Assert.Equal("OrderAck", (string)ack["type"]);
            Assert.Equal("GW1", (string)ack["reporter"]);
            Assert.Equal("Ack", (string)ack["data"]["dataType"]);
            Assert.Equal("201", (string)ack["data"]["params"]["code"]);
            Assert.Equal(42, ((ITag)_project.Objects["Tag.Line.Speed"]).Value);
        }

        [Fact]
        public void CmdOrder_IsProxiedToTheWebApi_AndItsAnswerAcked()
        {
            var ack = Order("r2", new JObject
            {
                ["ordertype"] = "cmd",
                ["client_id"] = "console",
                ["apipath"] = "/DataService/WebApi/Tag/GetTagValue",
                ["request_method"] = "post",
                ["parameter"] = new JArray("Tag.Line.Speed"),
            });

            Assert.Equal("201", (string)ack["data"]["params"]["code"]);
            Assert.Equal(FakeWebApi.Answer, (string)ack["data"]["params"]["response"]);
            Assert.StartsWith("POST /DataService/WebApi/Tag/GetTagValue ", _webApi.RequestLine);
            Assert.True(JToken.DeepEquals(new JArray("Tag.Line.Speed"), JToken.Parse(_webApi.Body)), _webApi.Body);
        }

        [Fact]
        public void BadOrders_AreAckedWithTheErrorCode()
        {
            var unknown = Order("r3", new JObject { ["ordertype"] = "propertyupdate", ["id"] = "line", ["ps"] = new JObject { ["nosuch"] = 1 } });
            Assert.Equal("400", (string)unknown["data"]["params"]["code"]);
            Assert.Contains("nosuch", (string)unknown["data"]["params"]["error"]);

            var badValue = Order("r4", new JObject { ["ordertype"] = "propertyupdate", ["id"] = "line", ["ps"] = new JObject { ["speed"] = "fast" } });
            Assert.Equal("400", (string)badValue["data"]["params"]["code"]);
            Assert.StartsWith("pid:speed,", (string)badValue["data"]["params"]["error"]);
        }

        private JObject Order(string requestId, JObject ps)
        {
            var order = new JObject
            {
                ["ts"] = 0,
                ["reporter"] = "platform",
                ["requestId"] = requestId,
                ["type"] = "OrderIssued",
                ["data"] = new JObject { ["dataType"] = "Request", ["params"] = ps },
            };
            _platform.PublishStringAsync("SIIOT/ORDER/GW1", order.ToString(), MQTTnet.Protocol.MqttQualityOfServiceLevel.AtLeastOnce).GetAwaiter().GetResult();
            Assert.True(WaitFor(() => _acks.ContainsKey(requestId)), "ack for " + requestId);
            return _acks[requestId];
        }

        private static void EditJson(string file, Action<JObject> edit)
        {
            var json = JObject.Parse(File.ReadAllText(file));
            edit(json);
            File.WriteAllText(file, json.ToString());
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private static bool WaitFor(Func<bool> condition, int ms = 15000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                if (condition())
                    return true;
                Thread.Sleep(50);
            }
            return condition();
        }

        /// <summary>
        /// Stands in for the runner's WebAPI link: answers every request with a fixed JSON body and
        /// keeps the last request line and body.
        /// </summary>
        private sealed class FakeWebApi : IDisposable
        {
            public const string Answer = "{\"IsSuccess\":true,\"ReturnBody\":42}";
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            public int Port { get; }
            public string RequestLine { get; private set; }
            public string Body { get; private set; }

            public FakeWebApi()
            {
                _listener.Start();
                Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
                Task.Run(Serve);
            }

            private async Task Serve()
            {
                while (true)
                {
                    TcpClient client;
                    try { client = await _listener.AcceptTcpClientAsync(); }
                    catch { return; }
                    using (client)
                    using (var stream = client.GetStream())
                    {
                        var reader = new StreamReader(stream, Encoding.UTF8);
                        var requestLine = reader.ReadLine();
                        var length = 0;
                        string line;
                        while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                        {
                            if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                                length = int.Parse(line.Substring(15).Trim());
                        }
                        var body = new char[length];
                        var read = 0;
                        while (read < length)
                            read += reader.Read(body, read, length - read);
                        Body = new string(body);
                        RequestLine = requestLine;
                        var answer = Encoding.UTF8.GetBytes(Answer);
                        var head = Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: {answer.Length}\r\nConnection: close\r\n\r\n");
                        await stream.WriteAsync(head);
                        await stream.WriteAsync(answer);
                    }
                }
            }

            public void Dispose() => _listener.Stop();
        }
    }
}
