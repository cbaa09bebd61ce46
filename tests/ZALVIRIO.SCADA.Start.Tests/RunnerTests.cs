using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Tests;
using ZALVIRIO.SCADA.SuperSocket;

namespace ZALVIRIO.SCADA.Start.Tests
{
    public class RunnerTests
    {
        private const string RunnerDir = "/usr/MELLARIARunnerCore";

        private static string LogFile => $"/MELLARIAData/logs/Demo/{DateTime.Now:yyyy-MM-dd}.slog";

        private static int Count(string text) =>
            File.Exists(LogFile) ? Regex.Matches(File.ReadAllText(LogFile), Regex.Escape(text)).Count : 0;

        /// <summary>
        /// The runner's own build output (with the listener beside it), installed where Program.cs
        /// expects it on Linux.
        /// </summary>
        private static void InstallRunner()
        {
            var baseDir = new DirectoryInfo(AppContext.BaseDirectory);
            var root = baseDir;
            while (!File.Exists(Path.Combine(root.FullName, "ZALVIRIO.SCADA.sln")))
                root = root.Parent;
            var output = Path.Combine(root.FullName, "100_MELLARIARunner", "bin", baseDir.Parent.Name, baseDir.Name);
            foreach (var file in Directory.GetFiles(output, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(RunnerDir, Path.GetRelativePath(output, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
            File.Delete(Path.Combine(RunnerDir, "Startup.syscfg"));
        }

        private static Process Start(string dll)
        {
            var info = new ProcessStartInfo("dotnet", dll)
            {
                WorkingDirectory = RunnerDir, RedirectStandardOutput = true, RedirectStandardError = true
            };
            info.Environment["MELLARIA_LISTEN_IP"] = "127.0.0.1";
            var process = Process.Start(info);
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        [Fact]
        public void Runner_StartsTheDemoProject_AndStopsOnSigterm()
        {
            InstallRunner();
            int ran = Count("demo program ran"), stopped = Count("SMDC停止完成");

            var runner = Start("MELLARIARun.dll");
            try
            {
                Assert.True(ProjectFixture.WaitFor(() => Count("demo program ran") > ran, 60000), "the demo program's line is logged");
                Assert.Contains("./Demo/Demo.sproj", File.ReadAllText(Path.Combine(RunnerDir, "Startup.syscfg")));

                Process.Start("kill", $"-TERM {runner.Id}").WaitForExit();
                Assert.True(runner.WaitForExit(40000), "the runner exits on SIGTERM");
                Assert.True(Count("SMDC停止完成") > stopped);
            }
            finally
            {
                if (!runner.HasExited)
                    runner.Kill(true);
            }
        }

        /// <summary>
        /// Listener and runner started as the README says: the runner's heartbeat and WebAPI address
        /// reach the listener, which then checks an admin call's token with the runner.
        /// </summary>
        [Fact]
        public void Runner_LinksToTheListenerStartedBesideIt()
        {
            using var agentPorts = AgentPorts.Hold();
            InstallRunner();
            var listener = Start("MELLARIAListener.dll");
            var runner = Start("MELLARIARun.dll");
            var replies = new ConcurrentDictionary<string, JObject>();
            var rpc = new SocketClient(new SocketClientConfig { Ip = "127.0.0.1", Port = 7668 });
            rpc.MessageRecevied += (s, e) =>
            {
                if (e.AppMessage.Content != SocketServer.WelcomeMessage)
                {
                    var reply = JObject.Parse(e.AppMessage.Content);
                    replies[(string)reply["RequestId"]] = reply;
                }
            };
            JObject Call(string method, string token)
            {
                var id = Guid.NewGuid().ToString("N");
                rpc.Send(new { RequestId = id, RpcPara = new { MethodName = method, Paras = new object[0], Headers = new { TokenId = token } } });
                Assert.True(ProjectFixture.WaitFor(() => replies.ContainsKey(id), 15000), "a reply to " + method);
                return replies[id];
            }
            try
            {
                using var http = new HttpClient();
                string token = null;
                Assert.True(ProjectFixture.WaitFor(() =>
                {
                    try
                    {
                        var login = http.PostAsync("http://127.0.0.1:7666/dataService/webapi/Permission/Login",
                            new StringContent("[\"SysAdmin\",\"Admin\"]", Encoding.UTF8, "application/json")).Result;
                        token = (string)JObject.Parse(login.Content.ReadAsStringAsync().Result)["Message"];
                    }
                    catch (Exception) { }
                    return token != null;
                }, 60000), "the administrator logs in at the runner's WebAPI");
                Assert.True(ProjectFixture.WaitFor(() => rpc.Connect(), 30000), "the listener's RPC port");

                // Refused until the runner's WebAPI reached the listener; then the runner passes the token.
                Assert.True(ProjectFixture.WaitFor(() => (bool)Call("GetDownloadProDir", token)["IsSuccess"], 60000), "the admin call passes");
                var refused = Call("GetDownloadProDir", "not-a-token");
                Assert.False((bool)refused["IsSuccess"]);
                Assert.Equal("权限校验失败", (string)refused["Error"]["Message"]);
            }
            finally
            {
                rpc.DisConnect();
                runner.Kill(true);
                listener.Kill(true);
                runner.WaitForExit(10000);
                listener.WaitForExit(10000);
            }
        }
    }
}
