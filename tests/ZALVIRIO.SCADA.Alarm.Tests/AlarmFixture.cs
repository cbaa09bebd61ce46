using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using System.Threading;
using Xunit;
using ZALVIRIO.SCADA.Alarm;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Server;
using ZALVIRIO.SCADA.Tag;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.Alarm.Tests
{
    /// <summary>
    /// Runs a copy of the test project (Tag, Event and Alarm modules) as the runner does: working
    /// directory at the program's files, ServerHost.LoadProject, Init, Start.
    /// </summary>
    internal static class AlarmFixture
    {
        /// <summary>
        /// With webApiPort the WebAPI link listens on it; without, the DataService module is left out.
        /// </summary>
        public static IProject Start(int webApiPort = 0)
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var dir = Path.Combine(Path.GetTempPath(), "alarmtest-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(dir, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            var sprojFile = Path.Combine(dir, "Alarm.sproj");
            var sproj = JObject.Parse(File.ReadAllText(sprojFile));
            if (webApiPort == 0)
                sproj["Modules"].First(m => (string)m["Name"] == "DataServer").Remove();
            File.WriteAllText(sprojFile, sproj.ToString());
            var scfgFile = Path.Combine(dir, "Modules", "DataService.scfg");
            var scfg = JObject.Parse(File.ReadAllText(scfgFile));
            scfg["DataLinks"][0]["LinkConfig"]["Port"] = webApiPort;
            File.WriteAllText(scfgFile, scfg.ToString());

            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            var project = host.LoadProject(Path.Combine(dir, "Alarm.sproj"));
            Assert.NotNull(project);
            Assert.True(project.Init());
            Assert.True(project.Start());
            return project;
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static AlarmCommand Alarms(IProject project) => (AlarmCommand)project.Objects["AlarmCommand"];

        public static TagCommand Tags(IProject project) => (TagCommand)project.Objects["TagCommand"];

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

        /// <summary>
        /// Pulls the subscription into seen until a record matches.
        /// </summary>
        public static AlarmRecord WaitRecord(AlarmCommand command, long subscribeId, List<AlarmRecord> seen, Func<AlarmRecord, bool> match)
        {
            WaitFor(() =>
            {
                var records = command.GetAllAlarmRecords(subscribeId);
                if (records != null)
                    seen.AddRange(records);
                return seen.Any(match);
            });
            return seen.LastOrDefault(match);
        }

        public static bool Active(AlarmRecord r, string path) =>
            r.LinkAlarmPath == path && (r.AlarmStatus & AlarmStatus.Alarm) != 0 && (r.AlarmStatus & AlarmStatus.Recovery) == 0;

        public static bool Recovered(AlarmRecord r, string path) =>
            r.LinkAlarmPath == path && (r.AlarmStatus & AlarmStatus.Recovery) != 0;
    }
}
