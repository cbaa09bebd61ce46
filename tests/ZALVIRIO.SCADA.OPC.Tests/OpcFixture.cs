using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.OPC.Tests
{
    /// <summary>
    /// Runs a copy of a test project as the runner does: working directory at the program's files,
    /// ServerHost.LoadProject, Init, Start. The caller edits the copy's module files first.
    /// </summary>
    internal static class OpcFixture
    {
        public static IProject Start(string sproj, Action<string> editModules)
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var dir = Path.Combine(Path.GetTempPath(), "opctest-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(dir, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            editModules(Path.Combine(dir, "Modules"));
            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            var project = host.LoadProject(Path.Combine(dir, sproj));
            Assert.NotNull(project);
            project.Init();
            Assert.True(project.Start());
            return project;
        }

        /// <summary>The IO test project with one device in Modules/IOLink.scfg.</summary>
        public static IProject StartDevice(JObject device) => Start("IO.sproj", modules =>
        {
            var file = Path.Combine(modules, "IOLink.scfg");
            var ioLink = JObject.Parse(File.ReadAllText(file));
            ((JArray)ioLink["Devices"]).Add(device);
            File.WriteAllText(file, ioLink.ToString());
        });

        public static IOCommand Io(IProject project) => (IOCommand)project.Objects["IOCommand"];

        public static ushort Quality(IProject project, string fullName) => ((ITag)project.Objects[fullName]).QualityStamp;

        public static bool WaitFor(Func<bool> condition, int ms = 8000)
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

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static JObject Device(string classType, string deviceType, string name, JObject protocolConfig, params JObject[] tags)
        {
            return new JObject
            {
                ["ClassType"] = classType,
                ["Name"] = name,
                ["DeviceType"] = deviceType,
                ["DeviceGroupName"] = "IO",
                ["Enable"] = true,
                ["CommandInterval"] = 30,
                ["Timeout"] = 500,
                ["DelayTime"] = 0,
                ["ReadWriteMode"] = "ReadWrite",
                ["ProtocolConfig"] = protocolConfig,
                ["Channels"] = new JArray(new JObject
                {
                    ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.VirtualChannel,ZALVIRIO.SCADA.IOCore.dll",
                    ["Name"] = "VirtualChannel1"
                }),
                ["IoTags"] = new JArray(tags),
                ["FaultConfig"] = new JObject { ["RetryInterval"] = 1 }
            };
        }

        public static JObject IoTag(string name, string classType, string register, string dataType, string rwMode = "ReadWrite")
        {
            return new JObject
            {
                ["ClassType"] = classType,
                ["Name"] = name,
                ["TagType"] = "IO",
                ["ReadWriteMode"] = rwMode,
                ["MinValue"] = -1000,
                ["MaxValue"] = 1000,
                ["Address"] = new JObject
                {
                    ["Register"] = register,
                    ["RegNo"] = "0",
                    ["DataType"] = dataType,
                    ["RwMode"] = rwMode,
                    ["Length"] = 1,
                    ["Cycle"] = 200
                }
            };
        }

        /// <summary>
        /// A process the DataService OPC UA link takes for the helper (it looks for
        /// "dotnet ... SMDCOPCUAService.dll"), so the link does not try to start the systemd unit.
        /// </summary>
        public static Process FakeHelperProcess()
        {
            var dir = Path.Combine(Path.GetTempPath(), "opcua-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var dll = Path.Combine(dir, "SMDCOPCUAService.dll");
            File.WriteAllText(dll, "");
            return Process.Start("/bin/bash", new[] { "-c", "exec -a dotnet tail -f \"$0\"", dll });
        }

        /// <summary>The bridge's port 7678 is fixed; another test run may hold it for a while.</summary>
        public static bool WaitPortFree(int port, int ms)
        {
            return WaitFor(() =>
            {
                var listener = new TcpListener(IPAddress.Any, port);
                try
                {
                    listener.Start();
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
                finally
                {
                    listener.Stop();
                }
            }, ms);
        }
    }
}
