using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Server;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Server;
using ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.SuperSocket.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.DataService.Tests
{
    /// <summary>
    /// An MQTT broker on 127.0.0.1, then a copy of the test project (Tag, Program and DataService
    /// modules) run as the runner does: working directory at the program's files,
    /// ServerHost.LoadProject, Init, Start. The WebAPI link and the MQTT link use ports picked here.
    /// </summary>
    public class DataServiceFixture : IDisposable
    {
        public IProject Project { get; }
        public int WebApiPort { get; } = FreePort();
        public int MqttPort { get; } = FreePort();
        public HttpClient Http { get; }
        public string RabbitSendTopic { get; } = "MELLARIA" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public string RabbitReceiveTopic { get; } = "DefaultTopic" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public MqttServer Broker { get; }

        /// <summary>
        /// Stands in for the OPC UA server helper (091): a process the link finds by its name
        /// (dotnet ... SMDCOPCUAService.dll) and its listener on 127.0.0.1:7678, which answers the
        /// link's config with "OK" and keeps what it receives.
        /// </summary>
        public SocketServer OpcUaHelper { get; }
        public ConcurrentQueue<JObject> OpcUaMessages { get; } = new ConcurrentQueue<JObject>();
        public MyAppSession OpcUaSession { get; private set; }
        private readonly System.Diagnostics.Process _opcUaProcess;

        /// <summary>
        /// Topic and payload of every message the broker received, and the topics clients subscribed.
        /// </summary>
        public ConcurrentQueue<(string Topic, string Payload)> Published { get; } = new ConcurrentQueue<(string, string)>();
        public ConcurrentBag<string> Subscriptions { get; } = new ConcurrentBag<string>();

        public DataServiceFixture()
        {
            var options = new MqttServerOptionsBuilder().WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback).WithDefaultEndpointPort(MqttPort).Build();
            Broker = new MqttServerFactory().CreateMqttServer(options);
            Broker.InterceptingPublishAsync += e =>
            {
                Published.Enqueue((e.ApplicationMessage.Topic, e.ApplicationMessage.ConvertPayloadToString()));
                return Task.CompletedTask;
            };
            Broker.ClientSubscribedTopicAsync += e =>
            {
                Subscriptions.Add(e.ClientId + " " + e.TopicFilter.Topic);
                return Task.CompletedTask;
            };
            Broker.StartAsync().GetAwaiter().GetResult();

            var helperDir = Path.Combine(Path.GetTempPath(), "opcua-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(helperDir);
            var helperDll = Path.Combine(helperDir, "SMDCOPCUAService.dll");
            File.WriteAllText(helperDll, "");
            _opcUaProcess = System.Diagnostics.Process.Start("/bin/bash", new[] { "-c", "exec -a dotnet tail -f \"$0\"", helperDll });
            OpcUaHelper = new SocketServer(new SocketServerConfig { Ip = "127.0.0.1", ListenPort = 7678 });
            OpcUaHelper.MessageRecevied += (sender, e) =>
            {
                var message = JObject.Parse(e.AppMessage.Content);
                OpcUaMessages.Enqueue(message);
                OpcUaSession = e.AppSession;
                if (message["MELLARIAOpcUaServerConfig"] != null)
                    e.AppSession.Send(new JObject { ["MELLARIAOpcUaServerConfig"] = "OK" }.ToString());
            };
            // The port is fixed; the OPC test project's bridge may hold it for a while.
            bool started;
            var until = DateTime.Now.AddSeconds(90);
            while (!(started = OpcUaHelper.Start()) && DateTime.Now < until)
                System.Threading.Thread.Sleep(500);
            Assert.True(started, "127.0.0.1:7678 is free");

            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var dir = Path.Combine(Path.GetTempPath(), "dataservice-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(dir, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            var scfg = Path.Combine(dir, "Modules", "DataService.scfg");
            var json = JObject.Parse(File.ReadAllText(scfg));
            json["DataLinks"][0]["LinkConfig"]["Port"] = WebApiPort;
            json["DataLinks"][1]["LinkConfig"]["Port"] = MqttPort;
            // Queues stay on the broker between runs: this run's topics are its own.
            json["DataLinks"][3]["LinkConfig"]["SendTopic"] = RabbitSendTopic;
            json["DataLinks"][3]["LinkConfig"]["ReceiveTopic"] = RabbitReceiveTopic;
            File.WriteAllText(scfg, json.ToString());

            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            Project = host.LoadProject(Path.Combine(dir, "Data.sproj"));
            Assert.NotNull(Project);
            Assert.True(Project.Init());
            Assert.True(Project.Start());
            Http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{WebApiPort}/"), Timeout = TimeSpan.FromSeconds(20) };
            Assert.True(WaitFor(() =>
            {
                try { return Http.GetAsync("").Result.IsSuccessStatusCode; }
                catch { return false; }
            }), "the WebAPI link listens");
        }

        public static bool WaitFor(Func<bool> condition, int ms = 10000)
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

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Project?.Stop();
            Http?.Dispose();
            Broker?.StopAsync().GetAwaiter().GetResult();
            Broker?.Dispose();
            OpcUaHelper?.Stop();
            try { _opcUaProcess?.Kill(); } catch { }
        }
    }

    [CollectionDefinition("DataService")]
    public class DataServiceCollection : ICollectionFixture<DataServiceFixture>
    {
    }
}
