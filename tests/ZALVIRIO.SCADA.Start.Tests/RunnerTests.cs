using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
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
        /// The administrator's token from the runner's WebAPI, once it is up.
        /// </summary>
        private static string Login()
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
            return token;
        }

        private static void Stop(params Process[] processes)
        {
            foreach (var process in processes)
            {
                if (!process.HasExited)
                    process.Kill(true);
                process.WaitForExit(10000);
            }
        }

        /// <summary>
        /// Listener and runner started as the README says, both in the runner's folder; test gets the
        /// runner, and both are stopped after it.
        /// </summary>
        private static void WithListenerAndRunner(Action<Process> test)
        {
            using var agentPorts = AgentPorts.Hold();
            InstallRunner();
            var listener = Start("MELLARIAListener.dll");
            var runner = Start("MELLARIARun.dll");
            try
            {
                test(runner);
            }
            finally
            {
                Stop(runner, listener);
            }
        }

        /// <summary>
        /// Listener and runner started as the README says: the runner's heartbeat and WebAPI address
        /// reach the listener, which then checks an admin call's token with the runner.
        /// </summary>
        [Fact]
        public void Runner_LinksToTheListenerStartedBesideIt()
        {
            WithListenerAndRunner(runner =>
            {
                var token = Login();
                using var rpc = new RpcPeer();

                // Refused until the runner's WebAPI reached the listener; then the runner passes the token.
                Assert.True(ProjectFixture.WaitFor(() => (bool)rpc.Call("GetDownloadProDir", new object[0], token)["IsSuccess"], 60000), "the admin call passes");
                var refused = rpc.Call("GetDownloadProDir", new object[0], "not-a-token");
                Assert.False((bool)refused["IsSuccess"]);
                Assert.Equal("权限校验失败", (string)refused["Error"]["Message"]);
            });
        }

        /// <summary>
        /// The listener reports the running program from the runner's own answer (version, device and
        /// tag counts), checks an update package against that version, and falls back to its own
        /// answer once the runner is gone.
        /// </summary>
        [Fact]
        public void Listener_ReportsTheRunnersInfo_WhileItRuns()
        {
            WithListenerAndRunner(runner =>
            {
                Login(); // the runner's WebAPI is up
                using var rpc = new RpcPeer();
                JToken info = null;
                Assert.True(ProjectFixture.WaitFor(() => (bool)(info = rpc.Call("GetGatewayInfo", new object[0])["Data"])["AppRunning"], 60000), "the runner answers");
                Assert.Equal(AppCommonString.FileVersion, (string)info["FileVersion"]);
                Assert.Equal(1, (int)info["DeviceCount"]);
                Assert.True((int)info["VariableCount"] >= 4);

                // A package of a newer version (Newtonsoft.Json's 13.x against 11.1) passes the check.
                var check = rpc.Call("CheckInstallerVersion", new object[] { Path.Combine(RunnerDir, "Newtonsoft.Json.dll") })["Data"];
                Assert.True((bool)check["IsSuccess"], (string)check["ErrorMsg"]);

                Stop(runner);
                var fallback = rpc.Call("GetGatewayInfo", new object[0])["Data"];
                Assert.False((bool)fallback["AppRunning"]);
                Assert.Equal(0, (int)fallback["DeviceCount"]);
            });
        }
    }
}
