using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Server;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Tests;
using ZALVIRIO.SCADA.Gateway.Helper;
using ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.SuperSocket.Message;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.Gateway.Tests
{
    [CollectionDefinition("Gateway")]
    public class GatewayCollection : ICollectionFixture<GatewayFixture>
    {
    }

    /// <summary>
    /// Starts the agent as Program does (GatewayServiceManager.Start) with its ports on 127.0.0.1 and
    /// the HTTP API on a free port, beside a fake runner WebAPI (which also serves the IoT platform's
    /// access node list), an MQTT broker on 127.0.0.1 and a systemctl on PATH that only records its
    /// arguments (the runner is a systemd unit).
    /// </summary>
    public class GatewayFixture : IDisposable
    {
        public const int RpcPort = 7668;
        public const string AdminToken = "admin-token";
        /// <summary>A token whose verification the fake runner answers only after the gateway's 10 s wait.</summary>
        public const string SlowToken = "slow-token";

        private readonly string _oldPath;
        private readonly HttpListener _http = new HttpListener();

        public string TempDir { get; } = Path.Combine(Path.GetTempPath(), "gateway-" + Guid.NewGuid().ToString("N"));
        public string SystemctlLog => Path.Combine(TempDir, "systemctl.log");
        public int RunnerWebApiPort { get; } = FreePort();
        public int HttpApiPort { get; } = FreePort();
        public int MqttPort { get; } = FreePort();
        public string AccessNodeUrl => $"http://127.0.0.1:{RunnerWebApiPort}/iot/accessnode";

        /// <summary>
        /// "METHOD path body" of every request the fake runner got.
        /// </summary>
        public ConcurrentQueue<string> RunnerRequests { get; } = new ConcurrentQueue<string>();

        public MqttServer Broker { get; }
        public ConcurrentQueue<string> Subscriptions { get; } = new ConcurrentQueue<string>();

        private readonly FileStream _agentPorts = AgentPorts.Hold();

        public GatewayFixture()
        {
            Directory.CreateDirectory(TempDir);
            var systemctl = Path.Combine(TempDir, "systemctl");
            File.WriteAllText(systemctl, "#!/bin/sh\necho \"$@\" >> " + SystemctlLog + "\n");
            File.SetUnixFileMode(systemctl, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            _oldPath = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", TempDir + ":" + _oldPath);
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            if (File.Exists(ResourceHelper.IOTRegisterFilePath)) File.Delete(ResourceHelper.IOTRegisterFilePath);

            _http.Prefixes.Add($"http://127.0.0.1:{RunnerWebApiPort}/");
            _http.Start();
            Task.Run(ServeRunner);

            var factory = new MqttServerFactory();
            Broker = factory.CreateMqttServer(factory.CreateServerOptionsBuilder().WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback).WithDefaultEndpointPort(MqttPort).Build());
            Broker.ClientSubscribedTopicAsync += e =>
            {
                Subscriptions.Enqueue(e.TopicFilter.Topic);
                return Task.CompletedTask;
            };
            Broker.StartAsync().GetAwaiter().GetResult();

            var manager = GatewayServiceManager.GetInstance();
            manager.ListenIp = "127.0.0.1";
            manager.WebApiConfig = new WebApiConfig { Port = HttpApiPort };
            manager.Start();
            WaitFor(() => CanConnect(RpcPort) && CanConnect(HttpApiPort), "the agent's ports");
        }

        /// <summary>
        /// The runner's WebAPI as the gateway uses it: GetAllApi, Invoke (AddPermission), RpcInvoke
        /// (PermissionVerification: only AdminToken passes, SlowToken answers late) and module methods; and the access
        /// node list of the IoT platform.
        /// </summary>
        private async Task ServeRunner()
        {
            while (_http.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await _http.GetContextAsync(); } catch { return; }
                string body;
                using (var reader = new StreamReader(ctx.Request.InputStream)) body = reader.ReadToEnd();
                var path = ctx.Request.Url.AbsolutePath;
                RunnerRequests.Enqueue($"{ctx.Request.HttpMethod} {path} {body}");
                string answer;
                switch (path)
                {
                    case "/DataService/WebApi/GetAllApi":
                        answer = "[{\"Url\":\"DataService/WebApi/RpcInvoke\",\"HttpMethod\":\"POST\",\"MethodName\":\"RpcInvoke\"}," +
                                 "{\"Url\":\"dataService/webapi/Tag/GetTagValue\",\"HttpMethod\":\"POST\",\"MethodName\":\"GetTagValue\"}," +
                                 "{\"Url\":\"dataService/webapi/Tag/WriteTags\",\"HttpMethod\":\"POST\",\"MethodName\":\"WriteTags\"}," +
                                 "{\"Url\":\"dataService/webapi/Tag/WriteTag\",\"HttpMethod\":\"POST\",\"MethodName\":\"WriteTag\"}]";
                        break;
                    case "/DataService/WebApi/RpcInvoke":
                        var request = JObject.Parse(body);
                        if ((string)request["RpcPara"]["Paras"]?[0] == SlowToken) Thread.Sleep(11000);
                        answer = (string)request["RpcPara"]["MethodName"] == "PermissionVerification"
                            ? "{\"IsSuccess\":true,\"Data\":" + ((string)request["RpcPara"]["Paras"][0] == AdminToken ? "true" : "false") + "}"
                            : "{\"IsSuccess\":false,\"Error\":{\"Message\":\" method signature not found\",\"Code\":1}}";
                        break;
                    case "/dataService/webapi/Tag/GetTagValue":
                        answer = body.Trim() == "\"Tag1\"" ? "42" : "null";
                        break;
                    case "/iot/accessnode":
                        answer = "{\"code\":\"200\",\"data\":[{\"address\":\"mqtt://127.0.0.1\",\"protocol\":\"mqtt\",\"port\":\"" + MqttPort + "\"}]}";
                        break;
                    default:
                        answer = "{\"IsSuccess\":true}";
                        break;
                }
                var bytes = Encoding.UTF8.GetBytes(answer);
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public string[] SystemctlCalls()
        {
            return File.Exists(SystemctlLog) ? File.ReadAllLines(SystemctlLog) : new string[0];
        }

        public static void WaitFor(Func<bool> condition, string what, int seconds = 15)
        {
            var deadline = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > deadline) throw new TimeoutException("Waited in vain for " + what);
                Thread.Sleep(100);
            }
        }

        private static bool CanConnect(int port)
        {
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, port);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            MqttService.GetInstance().Stop();
            GatewayServiceManager.GetInstance().Stop();
            Broker.StopAsync().GetAwaiter().GetResult();
            _http.Stop();
            Environment.SetEnvironmentVariable("PATH", _oldPath);
            if (File.Exists(ResourceHelper.IOTRegisterFilePath)) File.Delete(ResourceHelper.IOTRegisterFilePath);
            try { Directory.Delete(TempDir, true); } catch { }
            _agentPorts.Dispose();
        }
    }
}
