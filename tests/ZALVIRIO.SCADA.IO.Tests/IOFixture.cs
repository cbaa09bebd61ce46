using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.EventBus;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.IO.Tests
{
    /// <summary>
    /// Runs a copy of the test project (Tag and IO modules, a Simulator device) as the runner does:
    /// working directory at the program's files, ServerHost.LoadProject, Init, Start.
    /// </summary>
    internal static class IOFixture
    {
        public static IProject Start(Action<JObject> editIoLink = null)
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var dir = Path.Combine(Path.GetTempPath(), "iotest-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(dir, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            if (editIoLink != null)
            {
                var ioLinkFile = Path.Combine(dir, "Modules", "IOLink.scfg");
                var ioLink = JObject.Parse(File.ReadAllText(ioLinkFile));
                editIoLink(ioLink);
                File.WriteAllText(ioLinkFile, ioLink.ToString());
            }

            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            var project = host.LoadProject(Path.Combine(dir, "IO.sproj"));
            Assert.NotNull(project);
            project.Init();
            Assert.True(project.Start());
            return project;
        }

        public static bool WaitFor(Func<bool> condition, int ms = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                try
                {
                    if (condition())
                        return true;
                }
                catch (Exception)
                {
                }
                Thread.Sleep(50);
            }
            return condition();
        }

        /// <summary>
        /// Collects the FullNames carried by an event of the module "IO" raised on the project's bus.
        /// </summary>
        public static List<string> Listen(IProject project, string eventName)
        {
            var handler = new Handler();
            project.EventManager.EventClient.Binding(new List<IEventClientInfo>
            {
                new EventClientInfo(new EventInfo { ModuleName = "IO", EventName = eventName, EventSource = "" }, handler, null)
            });
            return handler.FullNames;
        }

        private class Handler : IEventHandle
        {
            public List<string> FullNames { get; } = new List<string>();

            public void Handle(IEventData eventData)
            {
                lock (FullNames)
                {
                    FullNames.Add((eventData as EventArg)?.FullName);
                }
            }
        }
    }
}
