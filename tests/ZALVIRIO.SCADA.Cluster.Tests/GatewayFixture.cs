using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.Cluster.Tests
{
    /// <summary>
    /// Writes ApiGateway.config beside the gateway dll (ports picked here, fast heartbeat reaper,
    /// log relay target on 127.0.0.1) and runs the gateway by its own start: dotnet ZALVIRIO.SCADA.ApiGateway.dll.
    /// </summary>
    public sealed class GatewayFixture : IDisposable
    {
        public static readonly HttpClient Http = new HttpClient() { Timeout = TimeSpan.FromSeconds(10) };
        private readonly Process _process;

        public int Port { get; } = FreeTcpPort();
        public int HmiPort { get; } = FreeTcpPort();
        public int LogTargetPort { get; } = FreeUdpPort();
        public string Dir => AppContext.BaseDirectory;
        public string ConfigFile => Path.Combine(Dir, "ApiGateway.config");

        public GatewayFixture()
        {
            File.Delete(Path.Combine(Dir, "EdgeInfos.cache"));
            var config = new JObject
            {
                ["ServerInfos"] = new JArray(new JObject { ["Name"] = "Node1", ["Ip"] = "127.0.0.1", ["Port"] = Port }),
                ["ExitPwd"] = "123456",
                ["Auth"] = false,
                ["ApiProxyConfig"] = new JObject { ["Enable"] = true, ["Timeout"] = 5000, ["RetryCount"] = 1, ["RetryInterval"] = 1000 },
                // NeedPing off: ICMP may be unavailable to an unprivileged test run.
                ["RegisterCenterConfig"] = new JObject { ["Enable"] = true, ["Timeout"] = 5000, ["IsRegister"] = true, ["NeedPing"] = false },
                ["HealCheckConfig"] = new JObject { ["Enable"] = true, ["Interval"] = 200, ["Timeout"] = 1000, ["RetriesCount"] = 1 },
                ["PermissionConfig"] = new JObject { ["AdminUser"] = "MELLARIA", ["AdminPsw"] = "MELLARIA" },
                ["NLogConfig"] = new JObject { ["Enable"] = true, ["Ip"] = "127.0.0.1", ["Port"] = LogTargetPort },
                ["HMIServerConfig"] = new JObject { ["Port"] = HmiPort, ["RootDir"] = "microApp/my", ["DefaultFileName"] = "index.html", ["RequestPath"] = "/MELLARIA" }
            };
            File.WriteAllText(ConfigFile, config.ToString());
            _process = Process.Start(new ProcessStartInfo("dotnet", "ZALVIRIO.SCADA.ApiGateway.dll")
            {
                WorkingDirectory = Dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            _process.OutputDataReceived += (s, e) => { };
            _process.ErrorDataReceived += (s, e) => { };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            Assert.True(WaitFor(() => Login() != null, 20000), "gateway answers /apigateway/Login");
        }

        public static int FreeTcpPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static int FreeUdpPort()
        {
            using (var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)udp.Client.LocalEndPoint).Port;
        }

        public JObject Post(string path, object body)
        {
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                var response = Http.PostAsync($"http://127.0.0.1:{Port}/{path}", content).Result;
                return JObject.Parse(response.Content.ReadAsStringAsync().Result);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public string Login()
        {
            var rs = Post("apigateway/Login", new { UserName = "MELLARIA", Password = "MELLARIA" });
            return rs?.Value<bool>("IsSuccess") == true ? rs.Value<string>("Data") : null;
        }

        public JArray Edges()
        {
            return (JArray)Post("apigateway/DataCenterService/GetEdgeInfos", new { Paras = new object[0] })["Data"]["EdgeGateways"];
        }

        public static bool WaitFor(Func<bool> condition, int ms = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                if (condition()) return true;
                Thread.Sleep(100);
            }
            return condition();
        }

        public void Dispose()
        {
            try { _process.Kill(true); } catch { }
            _process.Dispose();
        }
    }
}
