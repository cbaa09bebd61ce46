using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.EdgeGateway;
using ZALVIRIO.SCADA.Server;

namespace ZALVIRIO.SCADA.Cluster.Tests
{
    public class ClusterTests : IClassFixture<GatewayFixture>
    {
        private readonly GatewayFixture _gw;

        public ClusterTests(GatewayFixture gw)
        {
            _gw = gw;
        }

        /// <summary>
        /// A project with the Edge, pointed at the gateway, and the demo's tags and simulator device; its
        /// WebAPI port is webApiPort.
        /// </summary>
        private IProject StartEdgeProject(int webApiPort)
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var dir = Path.Combine(Path.GetTempPath(), "edge-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Modules"));
            File.WriteAllText(Path.Combine(dir, "Edge.sproj"), @"{ ""Name"": ""EdgeDemo"", ""ProjectMode"": ""Runtime"", ""ProjectState"": ""Running"", ""Guid"": """ + Guid.NewGuid() + @""",
  ""Modules"": [ { ""Name"": ""Edge"", ""IsEnable"": true, ""RunType"": ""ZALVIRIO.SCADA.EdgeGateway.Edge,ZALVIRIO.SCADA.EdgeGateway.dll"", ""RunMode"": ""Single"", ""FileName"": ""Modules/Edge.scfg"", ""RunIndex"": 1 },
    { ""Name"": ""TagServer"", ""IsEnable"": true, ""RunType"": ""ZALVIRIO.SCADA.Tag.TagServer,ZALVIRIO.SCADA.Tag.dll"", ""RunMode"": ""Single"", ""FileName"": ""Modules/Tag.scfg"", ""RunIndex"": 2 },
    { ""Name"": ""IOLinkServer"", ""IsEnable"": true, ""RunType"": ""ZALVIRIO.SCADA.IOCore.IOLinkServer,ZALVIRIO.SCADA.IOCore.dll"", ""RunMode"": ""Single"", ""FileName"": ""Modules/IOLink.scfg"", ""RunIndex"": 3 } ] }");
            foreach (var file in new[] { "Tag.scfg", "IOLink.scfg" })
                File.Copy(Path.Combine(AppContext.BaseDirectory, "Demo", "Modules", file), Path.Combine(dir, "Modules", file));
            File.WriteAllText(Path.Combine(dir, "Modules", "Edge.scfg"), @"{ ""HealCheckConfig"": { ""Interval"": 300, ""HeartbeatTimeoutCount"": 3, ""IsReConnect"": true },
  ""RegisterConfig"": { ""RetryInterval"": 300, ""Enabled"": true, ""UserName"": ""MELLARIA"", ""Psw"": ""MELLARIA"",
    ""ServerInfos"": [ { ""Name"": ""Node1"", ""Ip"": ""127.0.0.1"", ""Port"": " + _gw.Port + @" } ] } }");
            File.WriteAllText(Path.Combine(dir, "Modules", "DataService.scfg"), @"{ ""DataLinks"": [ { ""Name"": ""WebAPILink"", ""LinkConfig"": { ""Ip"": ""127.0.0.1"", ""Port"": " + webApiPort + " } } ] }");
            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            var project = host.LoadProject(Path.Combine(dir, "Edge.sproj"));
            Assert.NotNull(project);
            Assert.True(project.Init());
            Assert.True(project.Start());
            return project;
        }

        private bool Listed(string key) => _gw.Edges().Any(e => $"{e["Ip"]}:{e["Port"]}" == key);

        [Fact]
        public void Edge_LogsInRegistersAndStaysListed_StoppedEdgeIsDropped()
        {
            var webApiPort = GatewayFixture.FreeTcpPort();
            var project = StartEdgeProject(webApiPort);
            var key = "127.0.0.1:" + webApiPort;
            try
            {
                Assert.True(GatewayFixture.WaitFor(() => Listed(key)), "edge registered");
                // The node drops an edge silent for 1 s plus one retry; heartbeats every 300 ms keep it.
                Thread.Sleep(3000);
                Assert.True(Listed(key), "heartbeat keeps the edge listed");
                var edge = _gw.Edges().First(e => $"{e["Ip"]}:{e["Port"]}" == key);
                Assert.Equal(Environment.MachineName, edge["ServerId"].ToString());
                Assert.Equal("EdgeDemo", edge["EdgeBaseInfo"]?["ProjectName"]?.ToString());
                // The demo's simulator device, and its four tags beside the Tag module's system tags.
                var tagCount = ((ZALVIRIO.SCADA.Tag.TagCommand)project.Objects["TagCommand"]).GetTagCount();
                Assert.True(tagCount > 4);
                Assert.Equal(1, (int)edge["EdgeBaseInfo"]["DeviceCount"]);
                Assert.Equal(tagCount, (int)edge["EdgeBaseInfo"]["TagCount"]);
            }
            finally
            {
                project.Stop();
            }
            Assert.True(GatewayFixture.WaitFor(() => !Listed(key), 6000), "stopped edge dropped after its retries");
        }

        [Fact]
        public void Invoke_IsForwardedToTheEdgesWebApi()
        {
            var edgePort = GatewayFixture.FreeTcpPort();
            using (var edge = new HttpListener())
            {
                edge.Prefixes.Add($"http://127.0.0.1:{edgePort}/");
                edge.Start();
                string seenPath = null, seenBody = null;
                Task.Run(() =>
                {
                    var ctx = edge.GetContext();
                    seenPath = ctx.Request.Url.AbsolutePath;
                    seenBody = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    var answer = Encoding.UTF8.GetBytes("{\"IsSuccess\":true,\"Data\":42}");
                    ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                    ctx.Response.Close();
                });
                var token = _gw.Login();
                var reg = _gw.Post("apigateway/RegisterCenterService/Register",
                    new { Paras = new object[] { new { Ip = "127.0.0.1", ServerId = "edge-x", Port = edgePort } }, Token = token });
                Assert.True(reg.Value<bool>("Data"));

                var rs = _gw.Post("apigateway/invoke/edge-x/Alarm/GetAlarmCount", new { Paras = new object[] { 5 }, Token = token });

                Assert.Equal(42, rs.Value<int>("Data"));
                Assert.Equal("/dataService/webapi/Alarm/GetAlarmCount", seenPath);
                Assert.True(JToken.DeepEquals(new JArray(5), JToken.Parse(seenBody)));
            }
            var unknown = _gw.Post("apigateway/invoke/no-such-edge/Alarm/GetAlarmCount", new { Paras = new object[0] });
            Assert.False(unknown.Value<bool>("IsSuccess"));
        }

        [Fact]
        public void ClusterConfig_EdgePullsAndPushes_SaveWritesApiGatewayConfig()
        {
            var project = StartEdgeProject(GatewayFixture.FreeTcpPort());
            try
            {
                var command = (EdgeCommand)project.Objects["EdgeCommand"];
                var pulled = command.GetServerConfig();
                Assert.True(pulled.IsSuccess);

                var pushed = command.SaveServerConfig(new Dictionary<string, string> { ["ServerInfos[0].Name"] = "NodeRenamed" });

                Assert.True(pushed.IsSuccess);
                Assert.Equal("NodeRenamed", JObject.Parse(File.ReadAllText(_gw.ConfigFile))["ServerInfos"][0]["Name"].ToString());
            }
            finally
            {
                project.Stop();
            }

            var config = (JObject)_gw.Post("apigateway/ClusterService/GetConfig", new { Paras = new object[0] })["Data"];
            config["ApiProxyConfig"]["RetryInterval"] = 2500;
            var saved = _gw.Post("apigateway/ClusterService/SaveConfig", new { Paras = new object[] { config } });
            Assert.True(saved.Value<bool>("IsSuccess"));
            Assert.Equal(2500, JObject.Parse(File.ReadAllText(_gw.ConfigFile))["ApiProxyConfig"].Value<int>("RetryInterval"));
        }

        [Fact]
        public void RestartService_BringsTheNodeBackUp()
        {
            bool Served()
            {
                try { return GatewayFixture.Http.GetStringAsync($"http://127.0.0.1:{_gw.HmiPort}/MELLARIA/").Result.Contains("management app"); }
                catch (Exception) { return false; }
            }

            var rs = _gw.Post("apigateway/ClusterService/PointRestartService", new { Paras = new object[0] });
            Assert.True(rs.Value<bool>("IsSuccess"));
            Assert.True(GatewayFixture.WaitFor(() => !Served(), 3000), "the restart stops the node");
            Assert.True(GatewayFixture.WaitFor(() => Served() && _gw.Login() != null, 20000), "the node is back after the restart");
        }

        [Fact]
        public void ManagementApp_IsServedUnderMELLARIA()
        {
            var page = GatewayFixture.Http.GetStringAsync($"http://127.0.0.1:{_gw.HmiPort}/MELLARIA/").Result;
            Assert.Contains("management app", page);

            // An app route that is no file falls back to the app's page.
            var request = new HttpRequestMessage(HttpMethod.Get, $"http://127.0.0.1:{_gw.HmiPort}/MELLARIA/devices/list");
            request.Headers.Accept.ParseAdd("text/html");
            var fallback = GatewayFixture.Http.SendAsync(request).Result;
            Assert.Contains("management app", fallback.Content.ReadAsStringAsync().Result);
        }
    }
}
