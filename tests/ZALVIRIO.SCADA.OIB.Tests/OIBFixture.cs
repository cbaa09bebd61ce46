using System;
using System.IO;
using System.Linq;
using System.Threading;
using Cyretix.As.Oib.Common.ServiceModel;
using Cyretix.As.Oib.Monitoring.Proxy.StandIn;
using Cyretix.As.Oib.SiplacePro.LineControl.StandIn;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IO.CYRETIX.OIB.Proxy;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.OIB.Tests
{
    /// <summary>
    /// Runs a copy of the test project with one OIB device (Server 127.0.0.1) in Modules/IOLink.scfg as the runner
    /// does. The line server's monitoring event service and line-control service are the in-process stand-ins,
    /// registered at the addresses the device calls.
    /// </summary>
    internal sealed class OIBRun : IDisposable
    {
        public const string BoardTag = "生产过程数据";
        public const int LocalPort = 15405;
        public static readonly string ManagerAddress = "http://127.0.0.1:1405/Cyretix.As.Oib.WS.Eventing.Services/SubscriptionManager";
        public static readonly string CallbackAddress = "net.tcp://" + Environment.MachineName + ":" + LocalPort + "/Cyretix.As.Oib.ZALVIRIO.MELLARIA";
        public static readonly string LineControlAddress = "net.tcp://" + Environment.MachineName + ":1406/Cyretix.As.Oib.SiplacePro.LineControl/Reliable";

        public MonitoringEventService Events { get; } = new MonitoringEventService(ManagerAddress);
        public LineControlService Line { get; } = new LineControlService();
        public IProject Project { get; private set; }
        public IOCommand IO { get; private set; }
        public OIBDevice Device => (OIBDevice)IO.GetDAQManager()["Dev1"];
        private readonly string _dir;

        public OIBRun()
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            _dir = Path.Combine(Path.GetTempPath(), "oibtest-" + Guid.NewGuid().ToString("N"));
            InProcessServer.Register(ManagerAddress, Events);
            InProcessServer.Register(LineControlAddress, Line);
        }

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
            var tag = new JObject
            {
                ["ClassType"] = "DynamicIOTag", ["Name"] = BoardTag, ["TagType"] = "InternalTag", ["ReadWriteMode"] = "ReadOnly",
                ["Address"] = new JObject { ["Register"] = "SMT", ["RegNo"] = BoardTag, ["DataType"] = "Dynamic", ["RwMode"] = "ReadOnly", ["Length"] = 1, ["Cycle"] = 1000 }
            };
            var device = new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IO.CYRETIX.OIB.Proxy.OIBDevice,ZALVIRIO.SCADA.IO.CYRETIX.OIB.dll",
                ["Name"] = "Dev1", ["DeviceType"] = "CYRETIXOIB", ["DeviceGroupName"] = "IO", ["Enable"] = true,
                ["CommandInterval"] = 30, ["DelayTime"] = 0, ["ReadWriteMode"] = "ReadWrite",
                ["ProtocolConfig"] = config,
                ["Channels"] = new JArray(new JObject { ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.VirtualChannel,ZALVIRIO.SCADA.IOCore.dll", ["Name"] = "VirtualChannel1" }),
                ["IoTags"] = new JArray(tag)
            };
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var project = Path.Combine(_dir, "Project");
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(project, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            var ioLinkFile = Path.Combine(project, "Modules", "IOLink.scfg");
            var ioLink = JObject.Parse(File.ReadAllText(ioLinkFile));
            ((JArray)ioLink["Devices"]).Add(device);
            File.WriteAllText(ioLinkFile, ioLink.ToString());

            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            Project = host.LoadProject(Path.Combine(project, "IO.sproj"));
            Assert.NotNull(Project);
            Project.Init();
            Assert.True(Project.Start());
            IO = (IOCommand)Project.Objects["IOCommand"];
        }

        public string[] Calls(string operation) => Events.Calls.Where(c => c.StartsWith(operation + " ")).ToArray();

        public static bool WaitFor(Func<bool> condition, int ms = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                try { if (condition()) return true; } catch (Exception) { }
                Thread.Sleep(50);
            }
            return condition();
        }

        public void Dispose()
        {
            Project?.Stop();
            InProcessServer.Unregister(ManagerAddress);
            InProcessServer.Unregister(LineControlAddress);
            try { Directory.Delete(_dir, true); } catch (Exception) { }
        }
    }
}
