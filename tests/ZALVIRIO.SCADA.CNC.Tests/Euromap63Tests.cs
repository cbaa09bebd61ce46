using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Alarm;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common;
using static ZALVIRIO.SCADA.CNC.Tests.CncFixture;

namespace ZALVIRIO.SCADA.CNC.Tests
{
    /// <summary>
    /// A EUROMAP 63 machine on its session folder: it answers each SESS0001.REQ with SESS0001.RSP,
    /// rewrites the report file of the report job it was given, and appends alarm lines to the
    /// alarm job's file when the test raises or clears an alarm.
    /// </summary>
    internal sealed class Euromap63Machine : IDisposable
    {
        private volatile bool _running = true;
        private readonly Thread _thread;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "eu63-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Requests = new List<string>();
        public readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        public string ReportJob;
        public volatile bool Answering = true;

        public Euromap63Machine()
        {
            Directory.CreateDirectory(Folder);
            _thread = new Thread(Run) { IsBackground = true };
            _thread.Start();
        }

        private string ReportFile => ReportJob == null ? null : Path.Combine(Folder, ReportJob.Replace(".job", ".dat"));

        private void Run()
        {
            var req = Path.Combine(Folder, "SESS0001.REQ");
            while (_running)
            {
                try
                {
                    if (Answering && File.Exists(req))
                    {
                        var text = File.ReadAllText(req).Trim();
                        if (text.EndsWith(";"))
                        {
                            File.Delete(req);
                            lock (Requests) Requests.Add(text);
                            // REQ_0001 EXECUTE "report0001.job";
                            var job = text.Contains('"') ? text.Split('"')[1] : null;
                            if (job != null && job.StartsWith("report"))
                                ReportJob = job;
                            File.WriteAllText(Path.Combine(Folder, "SESS0001.RSP"), text.Split(' ')[0] + " PROCESSED;\r\n");
                        }
                    }
                    if (Answering && ReportFile != null)
                    {
                        // The PARAMETERS of the report job, in their order, with the values the test set.
                        var names = File.ReadAllText(Path.Combine(Folder, ReportJob)).Split("PARAMETERS")[1]
                            .Split(new[] { '\r', '\n', ';' }, StringSplitOptions.RemoveEmptyEntries);
                        lock (Values)
                            File.WriteAllText(ReportFile, string.Join(",", names) + "\r\n" + string.Join(",", names.Select(n => Values.TryGetValue(n, out var v) ? v : "0")) + "\r\n");
                    }
                }
                catch (IOException)
                {
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>An alarm line: count, date, time, shot, state (1 raised, 0 cleared), number, text.</summary>
        public void Alarm(int state, string number, string text)
        {
            // The driver deletes the file after handling its lines: a line added before then is lost, so
            // the next line waits until the driver has taken the last one.
            var file = Path.Combine(Folder, "alarm0001.alr");
            WaitFor(() => !File.Exists(file));
            File.AppendAllText(file,
                $"1,{DateTime.Now:yyyyMMdd},{DateTime.Now:HH:mm:ss},0,{state},{number},\"{text}\"\r\n");
        }

        public void Dispose()
        {
            _running = false;
            _thread.Join(1000);
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// The EUROMAP 63 driver (031) in a project loaded as the runner loads it, with Tag, Alarm and IO:
    /// it connects and subscribes through request files in the session folder, reads the machine's
    /// report file into tags and its alarm file into alarm records.
    /// </summary>
    public class Euromap63Tests
    {
        internal static JObject Eu63Device(string folder, bool alarms) =>
            Device("ZALVIRIO.SCADA.IO.EUROMAP63.EUROMAP63Device,ZALVIRIO.SCADA.IO.EUROMAP63.dll", "EUROMAP63", "Eu1", new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IO.EUROMAP63.EUROMAP63Config,ZALVIRIO.SCADA.IO.EUROMAP63.dll",
                ["ShareFolder"] = folder,
                ["CycleTime"] = 1,
                ["IsAlarm"] = alarms
            }, VirtualChannel(),
                IoTag("Cycles", "StringIOTag", "ActCntCyc", "String"),
                IoTag("CycleTime", "StringIOTag", "ActTimCyc", "String"));

        [Fact]
        public void SessionFolder_RequestsAnsweredReportIntoTags_AlarmsIntoRecords()
        {
            using var machine = new Euromap63Machine();
            lock (machine.Values)
            {
                machine.Values["ActCntCyc"] = "1234";
                machine.Values["ActTimCyc"] = "12.5";
            }
            var project = Start(Eu63Device(machine.Folder, true));
            var io = Io(project);
            var alarms = (AlarmCommand)project.Objects["AlarmCommand"];
            var sub = alarms.SubscribeAlarm();
            try
            {
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Eu1.Cycles") == "1234" && (string)io.ReadIOTag("IO.Eu1.CycleTime") == "12.5", 15000),
                    $"{io.ReadIOTag("IO.Eu1.Cycles")} {io.ReadIOTag("IO.Eu1.CycleTime")}");
                lock (machine.Requests)
                {
                    Assert.Equal("REQ_0001 CONNECT;", machine.Requests[0]);
                    Assert.Contains("REQ_0001 EXECUTE \"report0001.job\";", machine.Requests);
                    Assert.Contains("REQ_0001 EXECUTE \"alarm0001.job\";", machine.Requests);
                }
                var job = File.ReadAllText(Path.Combine(machine.Folder, "report0001.job"));
                Assert.Contains("CYCLIC TIME 00:00:01", job);
                Assert.Matches(@"PARAMETERS\s+Act\w+\s+Act\w+;", job);

                lock (machine.Values) machine.Values["ActCntCyc"] = "1235";
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Eu1.Cycles") == "1235"));

                var seen = new List<AlarmRecord>();
                bool Seen(Func<AlarmRecord, bool> match) => WaitFor(() =>
                {
                    var records = alarms.GetAllAlarmRecords(sub);
                    if (records != null) seen.AddRange(records);
                    return seen.Any(match);
                });
                machine.Alarm(1, "1001", "Heater zone 3 fault");
                Assert.True(Seen(r => r.AlarmContent == "Heater zone 3 fault" && (r.AlarmStatus & AlarmStatus.Recovery) == 0));
                Assert.Equal(1, alarms.GetAlarmCount());
                machine.Alarm(0, "1001", "Heater zone 3 fault");
                Assert.True(Seen(r => r.AlarmContent == "Heater zone 3 fault" && (r.AlarmStatus & AlarmStatus.Recovery) != 0));
                Assert.Equal(0, alarms.GetAlarmCount());
            }
            finally
            {
                project.Stop();
            }
        }

        /// <summary>
        /// A report file the machine stops rewriting is stale after six cycles: the tags go bad.
        /// </summary>
        [Fact]
        public void StaleReportFile_MarksTagsBad()
        {
            using var machine = new Euromap63Machine();
            lock (machine.Values) machine.Values["ActCntCyc"] = "7";
            var project = Start(Eu63Device(machine.Folder, false));
            try
            {
                Assert.True(WaitFor(() => Quality(project, "IO.Eu1.Cycles") == 1, 15000));
                machine.Answering = false;
                Assert.True(WaitFor(() => Quality(project, "IO.Eu1.Cycles") != 1, 12000), $"quality {Quality(project, "IO.Eu1.Cycles")}");
            }
            finally
            {
                project.Stop();
            }
        }
    }
}
