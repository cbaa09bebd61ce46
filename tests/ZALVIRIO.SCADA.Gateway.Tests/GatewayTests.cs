using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Gateway.Helper;
using ZALVIRIO.SCADA.Gateway.Monitor;
using ZALVIRIO.SCADA.Tests;
using ZALVIRIO.SCADA.SuperSocket.Rpc;
using ZALVIRIO.SCADA.Gateway.SystemTag;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Helper.OS;
using GatewayZip = ZALVIRIO.SCADA.Helper.ZipHelper.ZipHelper;

namespace ZALVIRIO.SCADA.Gateway.Tests
{
    [Collection("Gateway")]
    public class GatewayTests
    {
        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        private readonly GatewayFixture _fx;

        public GatewayTests(GatewayFixture fx)
        {
            _fx = fx;
        }

        private string DemoProject => Path.Combine(AppContext.BaseDirectory, "Demo", "Demo.sproj");

        /// <summary>
        /// ReceiveWebApiIpPort as the runner sends it; registers the runner's methods (RpcInvoke is the
        /// one the permission check goes through).
        /// </summary>
        private JObject RegisterRunner(RpcPeer peer)
        {
            return peer.Call("ReceiveWebApiIpPort", new object[] { new { IP = "127.0.0.1", Port = _fx.RunnerWebApiPort } });
        }

        private JObject PostHttp(string action, object body)
        {
            var content = new StringContent(body == null ? "" : JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            var response = Http.PostAsync($"http://127.0.0.1:{_fx.HttpApiPort}/GatewayService/{action}", content).GetAwaiter().GetResult();
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JObject.Parse("{\"r\":" + response.Content.ReadAsStringAsync().GetAwaiter().GetResult() + "}");
        }

        [Fact]
        public void GetNetworkInfoListsTheNonLoopbackCards()
        {
            using var peer = new RpcPeer();
            var reply = peer.Call("GetNetworkInfo", new object[0]);

            Assert.True((bool)reply["IsSuccess"]);
            var cards = (JArray)reply["Data"];
            Assert.NotEmpty(cards);
            var names = NetworkInterface.GetAllNetworkInterfaces().Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback).Select(n => n.Name).ToList();
            if (cards.Any(c => (string)c["Message"] == "Failed"))
            {
                // No card the system's network settings know (on Linux: none NetworkManager manages).
                Assert.Equal("can not find any Network", (string)Assert.Single(cards)["Description"]);
            }
            foreach (var card in cards.Where(c => (string)c["Message"] == "Success"))
            {
                Assert.Contains((string)card["Name"], names);
            }
            Assert.DoesNotContain(cards, c => (string)c["Ipv4"] == "127.0.0.1");
        }

        [Fact]
        public void GetGatewayInfoFallsBackToTheGatewaysOwnInfoWhenTheRunnerDoesNotAnswer()
        {
            using var peer = new RpcPeer();
            var data = peer.Call("GetGatewayInfo", new object[0])["Data"];

            Assert.False((bool)data["AppRunning"]);
            Assert.True((bool)data["GetLastRunnerInfo"]);
            Assert.Equal(ScadaEnvironment.OSCommand.GetUniqueMachineCode(), (string)data["SN"]);
            Assert.Equal((int)AuthorizationStatus.Unknown, (int)data["AuthorizationStatus"]);
            Assert.Equal(Environment.MachineName, (string)data["ComputerName"]);
        }

        [Fact]
        public void GetNTPInfoReportsTheSystemsTimeSynchronisation()
        {
            using var peer = new RpcPeer();
            var data = peer.Call("GetNTPInfo", new object[0])["Data"];

            var expected = new OSCommand.NTPContext();
            ScadaEnvironment.OSCommand.GetNTP(expected);
            Assert.Equal(expected.EnableNTPServer, (bool)data["EnableNTPServer"]);
            Assert.Equal(expected.EnableNTPClient, (bool)data["EnableNTPClient"]);
        }

        [Fact]
        public void DeleteLogTmpFileThatSucceedsAnswersSuccess()
        {
            using var peer = new RpcPeer();
            Assert.True((bool)peer.Call("DeleteLogTmpFile", new object[0])["Data"]["IsSuccess"]);
        }

        [Fact]
        public void UpLoadProjectZipsTheProjectAndDownLoadProjectInstallsAndRestartsIt()
        {
            using var peer = new RpcPeer();
            Assert.True((bool)RegisterRunner(peer)["Data"]["IsSuccess"]);

            var upload = peer.Call("UpLoadProject", new object[] { DemoProject }, GatewayFixture.AdminToken)["Data"];
            Assert.True((bool)upload["IsSuccess"], (string)upload["ErrorMsg"]);
            var zip = (string)upload["ReturnBody"];
            Assert.Contains(GatewayZip.SearchZip(zip), e => e.Replace('\\', '/').EndsWith("Demo/Demo.sproj"));

            // The tool's zip of a project folder "DemoDown", sent to the folder the gateway gives.
            var downloadDir = (string)peer.Call("GetDownloadProDir", new object[0], GatewayFixture.AdminToken)["Data"]["ReturnBody"];
            var source = Path.Combine(_fx.TempDir, "DemoDown");
            Directory.CreateDirectory(source);
            foreach (var file in Directory.GetFiles(Path.GetDirectoryName(DemoProject), "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(source, Path.GetRelativePath(Path.GetDirectoryName(DemoProject), file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            Directory.CreateDirectory(downloadDir);
            var downZip = Path.Combine(downloadDir, "DemoDown.zip");
            GatewayZip.Compress(source, downZip, true, false);
            // The same zip in a folder that is no download folder.
            var otherDir = Path.Combine(_fx.TempDir, "Other");
            Directory.CreateDirectory(otherDir);
            File.Copy(downZip, Path.Combine(otherDir, "DemoDown.zip"));
            var callsBefore = _fx.SystemctlCalls().Length;

            var download = peer.Call("DownLoadProject", new object[] { downZip }, GatewayFixture.AdminToken)["Data"];

            Assert.True((bool)download["IsSuccess"]);
            var installed = Path.Combine(ScadaEnvironment.OSCommand.GetGatewayOutputBaseDir(), "DemoDown", "Demo.sproj");
            GatewayFixture.WaitFor(() => _fx.SystemctlCalls().Skip(callsBefore).Contains("start MELLARIARun"), "the runner's restart");
            Assert.True(File.Exists(installed));
            Assert.Equal(installed, ServerHostManager.GetCurrentProject());
            Assert.Equal(new[] { "stop MELLARIARun", "stop MELLARIARun", "start MELLARIARun" }, _fx.SystemctlCalls().Skip(callsBefore));
            GatewayFixture.WaitFor(() => !Directory.Exists(downloadDir), "the download folder's removal");

            callsBefore = _fx.SystemctlCalls().Length;
            Assert.True((bool)peer.Call("DownLoadProject", new object[] { Path.Combine(otherDir, "DemoDown.zip") }, GatewayFixture.AdminToken)["Data"]["IsSuccess"]);
            GatewayFixture.WaitFor(() => _fx.SystemctlCalls().Skip(callsBefore).Contains("start MELLARIARun"), "the second restart");
            Thread.Sleep(500);
            Assert.True(File.Exists(Path.Combine(otherDir, "DemoDown.zip")), "a folder the gateway did not hand out is kept");
        }

        [Fact]
        public void StartStopAndRestartRunnerRunTheRunnersServiceThroughMonitorRun()
        {
            using var peer = new RpcPeer();
            RegisterRunner(peer);
            var callsBefore = _fx.SystemctlCalls().Length;

            Assert.True((bool)peer.Call("StartRunner", new object[0])["Data"]["IsSuccess"]);
            GatewayFixture.WaitFor(() => _fx.SystemctlCalls().Length == callsBefore + 1, "start");
            Assert.True((bool)peer.Call("StopRunner", new object[0], GatewayFixture.AdminToken)["Data"]["IsSuccess"]);
            GatewayFixture.WaitFor(() => _fx.SystemctlCalls().Length == callsBefore + 2, "stop");
            Assert.True((bool)peer.Call("RestartRunner", new object[0], GatewayFixture.AdminToken)["Data"]["IsSuccess"]);
            GatewayFixture.WaitFor(() => _fx.SystemctlCalls().Length == callsBefore + 4, "restart");

            Assert.Equal(new[] { "start MELLARIARun", "stop MELLARIARun", "stop MELLARIARun", "start MELLARIARun" }, _fx.SystemctlCalls().Skip(callsBefore));
        }

        [Fact]
        public void AnAdminOnlyMethodWithoutAValidTokenIsRefused()
        {
            using var peer = new RpcPeer();
            RegisterRunner(peer);
            var callsBefore = _fx.SystemctlCalls().Length;

            var reply = peer.Call("StopRunner", new object[0], "not-a-token");

            Assert.False((bool)reply["IsSuccess"]);
            Assert.Equal("权限校验失败", (string)reply["Error"]["Message"]);
            Assert.Contains(_fx.RunnerRequests, r => r.Contains("PermissionVerification") && r.Contains("not-a-token"));
            // The name in other case, a project download and a verification that times out are refused too.
            Assert.False((bool)peer.Call("stoprunner", new object[0], "not-a-token")["IsSuccess"]);
            Assert.False((bool)peer.Call("DownLoadProject", new object[] { Path.Combine(_fx.TempDir, "none.zip") })["IsSuccess"]);
            Assert.False((bool)peer.Call("StopRunner", new object[0], GatewayFixture.SlowToken)["IsSuccess"]);
            Thread.Sleep(500);
            Assert.Equal(callsBefore, _fx.SystemctlCalls().Length);
        }

        [Fact]
        public void ReceiveWebApiIpPortRegistersTheRunnersMethodsAndInvokeWebAPICallsOne()
        {
            using var peer = new RpcPeer();

            var registered = RegisterRunner(peer)["Data"];

            Assert.True((bool)registered["IsSuccess"]);
            Assert.Contains(_fx.RunnerRequests, r => r.StartsWith("GET /DataService/WebApi/GetAllApi"));
            Assert.Contains(_fx.RunnerRequests, r => r.StartsWith("POST /DataService/WebApi/Invoke ") && r.Contains("AddPermission") && r.Contains("_GatewayService_StopRunner"));

            var reply = peer.Call("InvokeWebAPI", new object[] { new { RequestId = "7", RpcPara = new { MethodName = "GetTagValue", Paras = new[] { "Tag1" } } } });

            Assert.True((bool)reply["IsSuccess"]);
            Assert.Equal(42, (int)reply["Data"]);
            var unknown = peer.Call("InvokeWebAPI", new object[] { new { RequestId = "8", RpcPara = new { MethodName = "NoSuchApi" } } });
            Assert.False((bool)unknown["IsSuccess"]);
            Assert.Contains("NoSuchApi", (string)unknown["Error"]["Message"]);

            // A method asked by its exact name is that one, though WriteTags also contains the name.
            peer.Call("WriteTag", new object[] { new object[] { "Tag1", 555 } });
            Assert.Contains(_fx.RunnerRequests, r => r.StartsWith("POST /dataService/webapi/Tag/WriteTag [") && r.Contains("555"));
            Assert.DoesNotContain(_fx.RunnerRequests, r => r.StartsWith("POST /dataService/webapi/Tag/WriteTags"));
        }

        [Fact]
        public void TheRunnersHeartbeatAsksForItsWebApiUntilMonitorRunReceivedIt()
        {
            var first = MonitorHelper.ExecRemoteMethod<InvokeMessage>("ReceiveHeartbeat");
            Assert.True(first.IsSuccess);
            Assert.Equal(MonitorInfluxdb.NeedSendWebAPI, first.ReturnBody);

            var sent = MonitorHelper.ExecRemoteMethod<InvokeMessage>("ReceiveWebApiIpPort", new object[] { new WebapiConfig("127.0.0.1", _fx.RunnerWebApiPort) });
            Assert.True(sent.IsSuccess);

            var next = MonitorHelper.ExecRemoteMethod<InvokeMessage>("ReceiveHeartbeat");
            Assert.True(next.IsSuccess);
            Assert.Null(next.ReturnBody);
        }

        [Fact]
        public void GetAllNetworkCardIPListsTheIPv4AddressesOfTheCardsThatAreUp()
        {
            var ips = PostHttp("GetAllNetworkCardIP", null)["r"].ToObject<List<string>>();

            var expected = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.OperationalStatus != OperationalStatus.Down)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(a => a.Address.ToString()).ToList();
            Assert.Equal(expected, ips);
        }

        [Fact]
        public void GetEdgeServiceNodesByScanFindsOnlyGatewaysOnThePort()
        {
            var found = PostHttp("GetEdgeServiceNodes", new { FinderType = "2", SelectedNet = "127.0.0.1", StartIP = "127.0.0.1", EndIP = "127.0.0.1", Port = GatewayFixture.RpcPort })["r"];
            Assert.True((bool)found["IsSuccess"]);
            var node = Assert.Single((JArray)found["Data"]);
            Assert.Equal("127.0.0.1", (string)node["Ip"]);
            Assert.Equal(GatewayFixture.RpcPort, (int)node["Port"]);

            // An HTTP server on the port answers the link, but it is no gateway.
            var none = PostHttp("GetEdgeServiceNodes", new { FinderType = "2", SelectedNet = "127.0.0.1", StartIP = "127.0.0.1", EndIP = "127.0.0.1", Port = _fx.RunnerWebApiPort })["r"];
            Assert.True((bool)none["IsSuccess"]);
            Assert.Empty((JArray)none["Data"]);
        }

        [Fact]
        public void IOTRegisterStoresTheRegistrationGetIOTRegisterInfoReadsItAndIOTUnRegisterRemovesIt()
        {
            var callsBefore = _fx.SystemctlCalls().Length;
            var topic = $"MELLARIA/{ScadaEnvironment.OSCommand.GetUniqueMachineCode()}/PropertyUpdate";
            var subscribed = _fx.Subscriptions.Count(t => t == topic);
            var register = PostHttp("IOTRegister", new { AccessProtocol = "MQTT", AccessNode = _fx.AccessNodeUrl, UserName = "box1", Pwd = "pw" })["r"];
            Assert.True((bool)register["IsSuccess"]);
            Assert.True(File.Exists(ResourceHelper.IOTRegisterFilePath));
            // A new registration restarts the runner and links to the access node's broker (waited for, so that
            // the next registration does not connect while this one's connect is pending).
            GatewayFixture.WaitFor(() => _fx.SystemctlCalls().Length == callsBefore + 2 && _fx.Subscriptions.Count(t => t == topic) > subscribed, "the runner's restart and the broker link");
            Assert.Equal(new[] { "stop MELLARIARun", "start MELLARIARun" }, _fx.SystemctlCalls().Skip(callsBefore));

            var info = PostHttp("GetIOTRegisterInfo", null)["r"];
            Assert.True((bool)info["IsSuccess"]);
            Assert.Equal("box1", (string)info["Data"]["UserName"]);
            Assert.Equal(_fx.AccessNodeUrl, (string)info["Data"]["AccessNode"]);

            Assert.True((bool)PostHttp("IOTUnRegister", null)["r"]["IsSuccess"]);
            var after = PostHttp("GetIOTRegisterInfo", null)["r"];
            Assert.False((bool)after["IsSuccess"]);
            Assert.Equal("IOT未进行注册", (string)after["Message"]);
        }

        [Fact]
        public void APropertyUpdateOverMqttSetsTheRunnerStateTagAndIsAnswered()
        {
            var sn = ScadaEnvironment.OSCommand.GetUniqueMachineCode();
            var topic = $"MELLARIA/{sn}/PropertyUpdate";
            var replies = new System.Collections.Concurrent.ConcurrentQueue<string>();
            using var platform = new MqttClientFactory().CreateMqttClient();
            platform.ApplicationMessageReceivedAsync += e =>
            {
                replies.Enqueue(e.ApplicationMessage.ConvertPayloadToString());
                return Task.CompletedTask;
            };
            platform.ConnectAsync(new MqttClientOptionsBuilder().WithTcpServer("127.0.0.1", _fx.MqttPort).WithClientId("platform").Build()).GetAwaiter().GetResult();
            platform.SubscribeAsync("PropertyUpdate").GetAwaiter().GetResult();

            var registerCalls = _fx.SystemctlCalls().Length;
            var subscribed = _fx.Subscriptions.Count(t => t == topic);
            Assert.True((bool)PostHttp("IOTRegister", new { AccessProtocol = "MQTT", AccessNode = _fx.AccessNodeUrl, UserName = "box1", Pwd = "pw" })["r"]["IsSuccess"]);
            GatewayFixture.WaitFor(() => _fx.Subscriptions.Count(t => t == topic) > subscribed && _fx.SystemctlCalls().Length == registerCalls + 2, "the gateway's subscription");
            var callsBefore = _fx.SystemctlCalls().Length;

            var issue = "{\"Type\":7,\"Datas\":[{\"Type\":10,\"Models\":[{\"Properties\":[{\"Id\":\"" + SystemTagHelper.RunnerStateTagId + "\",\"IssueValue\":\"4\"}]}]}]}";
            // The gateway attaches its handler just after subscribing: send again until it answers.
            GatewayFixture.WaitFor(() =>
            {
                platform.PublishStringAsync(topic, issue).GetAwaiter().GetResult();
                return SpinWait.SpinUntil(() => !replies.IsEmpty, 1000);
            }, "the answer");

            var reply = JObject.Parse(replies.First());
            Assert.Equal(sn, (string)reply["Reporter"]);
            Assert.Equal(9, (int)reply["Datas"][0]["Type"]);
            Assert.Equal(1, (int)reply["Datas"][0]["Models"][0]["Properties"][0]["IssueStatus"]);
            Assert.Contains("stop MELLARIARun", _fx.SystemctlCalls().Skip(callsBefore));
            var tags = (Dictionary<Guid, ISystemTag>)typeof(SystemService).GetField("_systemTags", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SystemService.GetInstance());
            // A resent message may still be stopping the runner (3) when the first answer is in.
            GatewayFixture.WaitFor(() => ((IntSystemTag)tags[SystemTagHelper.RunnerStateTagId]).Value == 4, "the runner state 4 (stopped)");
            platform.DisconnectAsync().GetAwaiter().GetResult();
            // Let a resent message finish its stop before the next test counts the calls.
            for (int n = -1; n != _fx.SystemctlCalls().Length; Thread.Sleep(1500)) n = _fx.SystemctlCalls().Length;
        }
    }
}
