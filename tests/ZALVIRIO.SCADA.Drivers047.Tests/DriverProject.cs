using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.Drivers047.Tests
{
    /// <summary>
    /// Runs a copy of the test project (Tag and IO modules) whose Modules/IOLink.scfg holds one device
    /// of the driver under test, as the runner does: working directory at the program's files,
    /// ServerHost.LoadProject, Init, Start.
    /// </summary>
    internal static class DriverProject
    {
        public static IProject Start(JObject device)
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var dir = Path.Combine(Path.GetTempPath(), "drv047-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(dir, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            var ioLink = new JObject
            {
                ["Name"] = "IO",
                ["DeviceGroupNames"] = new JArray(new JObject { ["Name"] = "IO" }),
                ["Devices"] = new JArray(device),
                ["NetServiceIOGroups"] = new JObject()
            };
            File.WriteAllText(Path.Combine(dir, "Modules", "IOLink.scfg"), ioLink.ToString());

            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            var project = host.LoadProject(Path.Combine(dir, "IO.sproj"));
            Assert.NotNull(project);
            project.Init();
            Assert.True(project.Start());
            return project;
        }

        /// <summary>
        /// A device entry as the IO module saves it: the driver's device and protocol-config classes,
        /// a virtual channel (these drivers open their own TCP link), and the tags.
        /// </summary>
        public static JObject Device(string name, string deviceType, string deviceClass, string configClass, JObject config, params JObject[] tags)
        {
            config["ClassType"] = configClass;
            return new JObject
            {
                ["ClassType"] = deviceClass,
                ["Name"] = name,
                ["DeviceType"] = deviceType,
                ["DeviceGroupName"] = "IO",
                ["Enable"] = true,
                ["ReadWriteMode"] = "ReadWrite",
                ["ProtocolConfig"] = config,
                ["Channels"] = new JArray(new JObject
                {
                    ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.VirtualChannel,ZALVIRIO.SCADA.IOCore.dll",
                    ["Name"] = "VirtualChannel1"
                }),
                ["IoTags"] = new JArray(tags)
            };
        }

        public static JObject IoTagOf(string classType, string name, string register, string regNo, string tagType = "IO")
        {
            return new JObject
            {
                ["ClassType"] = classType,
                ["Name"] = name,
                ["TagType"] = tagType,
                ["ReadWriteMode"] = "ReadOnly",
                ["MinValue"] = -1000000000,
                ["MaxValue"] = 1000000000,
                ["Address"] = new JObject { ["Register"] = register, ["RegNo"] = regNo, ["RwMode"] = "ReadOnly", ["Length"] = 1, ["Cycle"] = 500 }
            };
        }

        public static IOCommand Io(IProject project) => (IOCommand)project.Objects["IOCommand"];

        public static ITag IoTag(IProject project, string fullName) => project.Objects.TryGetValue(fullName, out var o) ? o as ITag : null;

        public static double D(object value) => Convert.ToDouble(value);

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
            try
            {
                return condition();
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// A device on 127.0.0.1 at a port the system picks: each accepted client is served by the
    /// test's handler on its own thread.
    /// </summary>
    internal sealed class FakePeer : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private volatile bool _stopped;

        public FakePeer(Action<NetworkStream> serve)
        {
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(() =>
            {
                while (!_stopped)
                {
                    TcpClient client;
                    try
                    {
                        client = _listener.AcceptTcpClient();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    lock (_clients)
                        _clients.Add(client);
                    new Thread(() =>
                    {
                        try
                        {
                            serve(client.GetStream());
                        }
                        catch (Exception)
                        {
                        }
                    }) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        public int Port { get; }

        public bool Stopped => _stopped;

        /// <summary>Reads exactly count bytes.</summary>
        public static byte[] Read(NetworkStream stream, int count)
        {
            var buffer = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new IOException("closed");
                read += n;
            }
            return buffer;
        }

        public void Dispose()
        {
            _stopped = true;
            _listener.Stop();
            lock (_clients)
                _clients.ForEach(c => c.Close());
        }
    }
}
