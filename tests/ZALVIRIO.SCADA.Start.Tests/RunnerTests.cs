using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ZALVIRIO.SCADA.Start.Tests
{
    public class RunnerTests
    {
        private const string RunnerDir = "/usr/MELLARIARunnerCore";

        private static string LogFile => $"/MELLARIAData/logs/Demo/{DateTime.Now:yyyy-MM-dd}.slog";

        private static int Count(string text) =>
            File.Exists(LogFile) ? Regex.Matches(File.ReadAllText(LogFile), Regex.Escape(text)).Count : 0;

        [Fact]
        public void Runner_StartsTheDemoProject_AndStopsOnSigterm()
        {
            // The runner's own build output, installed where Program.cs expects it on Linux.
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
            int ran = Count("demo program ran"), stopped = Count("SMDC停止完成");

            var runner = Process.Start(new ProcessStartInfo("dotnet", "MELLARIARun.dll")
            {
                WorkingDirectory = RunnerDir, RedirectStandardOutput = true, RedirectStandardError = true
            });
            runner.BeginOutputReadLine();
            runner.BeginErrorReadLine();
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
    }
}
