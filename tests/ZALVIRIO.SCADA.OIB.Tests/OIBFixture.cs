using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Cyretix.As.Oib.LineServer;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.Tests;

namespace ZALVIRIO.SCADA.OIB.Tests
{
    /// <summary>
    /// Runs a copy of the test project with one OIB device (Server 127.0.0.1) in Modules/IOLink.scfg as the runner
    /// does, against the line server's stand-in program (stubs/Cyretix.As.Oib.LineServer) started as the README
    /// starts it, with line Line1 of stations S1 and S2. The device reaches it over TCP on 127.0.0.1:1405/1406.
    /// </summary>
    internal sealed class OIBRun : IDisposable
    {
        public const string BoardTag = "生产过程数据";
        public const int LocalPort = 15405;
        public static readonly string CallbackAddress = "net.tcp://" + Environment.MachineName + ":" + LocalPort + "/Cyretix.As.Oib.ZALVIRIO.MELLARIA";

        public LineServer Server { get; } = new LineServer("Line1=S1,S2");
        /// <summary>The program's log lines, from the start on.</summary>
        public ConcurrentQueue<string> Log { get; } = new ConcurrentQueue<string>();
        public IProject Project { get; private set; }
        public IOCommand IO { get; private set; }
        private readonly string _dir;

        public OIBRun()
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            _dir = Path.Combine(Path.GetTempPath(), "oibtest-" + Guid.NewGuid().ToString("N"));
            Logger.Log.LogChanged += OnLog;
        }

        private void OnLog(object sender, LogEventArgs e) => Log.Enqueue(e.Content);

        public void Start()
        {
            var config = new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IO.CYRETIX.OIB.OIBServerConfig,ZALVIRIO.SCADA.IO.CYRETIX.OIB.dll",
                ["Server"] = "127.0.0.1",
                ["LocalPort"] = LocalPort,
                ["DataFileConfig"] = new JObject { ["LogLocation"] = Path.Combine(_dir, "Data"), ["PathType"] = "Local" },
                ["HistoryFileConfig"] = new JObject { ["LogLocation"] = Path.Combine(_dir, "History"), ["PathType"] = "Local" }
            };
            var tag = IoTagJson(BoardTag, "DynamicIOTag", "SMT", BoardTag, "Dynamic", "ReadOnly", cycle: 1000, tagType: "InternalTag");
            Project = DriverProjectFixture.Start(Device("ZALVIRIO.SCADA.IO.CYRETIX.OIB.Proxy.OIBDevice,ZALVIRIO.SCADA.IO.CYRETIX.OIB.dll",
                "CYRETIXOIB", "Dev1", config, VirtualChannel(), tag));
            IO = Io(Project);
        }

        public string[] Calls(string operation) => Server.Events.Calls.Where(c => c.StartsWith(operation + " ")).ToArray();

        public void Dispose()
        {
            Project?.Stop();
            Logger.Log.LogChanged -= OnLog;
            Server.Dispose();
            try { Directory.Delete(_dir, true); } catch (Exception) { }
        }
    }
}
