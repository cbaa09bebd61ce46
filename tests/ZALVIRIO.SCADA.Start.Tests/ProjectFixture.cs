using System;
using System.IO;
using System.Threading;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.Start.Tests
{
    /// <summary>
    /// Runs a copy of the demo project as the runner does: working directory at the program's
    /// files, ServerHost.LoadProject, Init, Start.
    /// </summary>
    internal static class ProjectFixture
    {
        public static string CopyDemo(Action<string> edit = null)
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var dir = Path.Combine(Path.GetTempPath(), "demo-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Demo"), "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(dir, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "Demo"), file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            edit?.Invoke(dir);
            return Path.Combine(dir, "Demo.sproj");
        }

        public static IProject Load(string sproj)
        {
            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            var project = host.LoadProject(sproj);
            Assert.NotNull(project);
            return project;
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
    }
}
