using System;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.SMT.Tests
{
    /// <summary>
    /// Runs a copy of the test project with one file-analysis device in Modules/IOLink.scfg as the
    /// runner does (ServerHost.LoadProject, Init, Start). The device watches Data, a temp folder the
    /// test fills, and moves each file it has read to History.
    /// </summary>
    internal sealed class SMTRun : IDisposable
    {
        public const string BoardTag = "生产过程数据";

        public string Data { get; }
        public string History { get; }
        public IProject Project { get; private set; }
        /// <summary>Set before Start: the device's MES id, published in its "MES设备ID" tag.</summary>
        public string MesDeviceId { get; set; }
        private readonly string _dir;

        public SMTRun()
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            _dir = Path.Combine(Path.GetTempPath(), "smttest-" + Guid.NewGuid().ToString("N"));
            Data = Path.Combine(_dir, "Data");
            History = Path.Combine(_dir, "History");
            Directory.CreateDirectory(Data);
            Directory.CreateDirectory(History);
        }

        /// <summary>
        /// Starts the project with the device of driver typeName ("Ns.Type,File.dll" without the
        /// "Device"/"Config" suffixes being guessed: both class names are given).
        /// </summary>
        public IOCommand Start(string deviceClass, string configClass, string deviceType, JObject config = null, params JObject[] tags)
        {
            config ??= new JObject();
            config["ClassType"] = configClass;
            config["DataFileConfig"] = new JObject { ["LogLocation"] = Data, ["PathType"] = "Local" };
            config["HistoryFileConfig"] = new JObject { ["LogLocation"] = History, ["PathType"] = "Local" };
            config["ReadCycle"] = 200;
            var ioTags = new JArray(tags);
            if (tags.Length == 0)
                ioTags.Add(IoTag(BoardTag, "DynamicIOTag", "SMT", BoardTag, "Dynamic", "InternalTag"));
            if (MesDeviceId != null)
                ioTags.Add(IoTag("MES设备ID", "StringIOTag", "SMT", "MES设备ID", "String", "InternalTag"));
            var device = new JObject
            {
                ["ClassType"] = deviceClass,
                ["Name"] = "Dev1",
                ["DeviceType"] = deviceType,
                ["DeviceGroupName"] = "IO",
                ["Enable"] = true,
                ["CommandInterval"] = 30,
                ["DelayTime"] = 0,
                ["ReadWriteMode"] = "ReadWrite",
                ["ProtocolConfig"] = config,
                ["Channels"] = new JArray(new JObject
                {
                    ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.VirtualChannel,ZALVIRIO.SCADA.IOCore.dll",
                    ["Name"] = "VirtualChannel1"
                }),
                ["IoTags"] = ioTags
            };
            if (MesDeviceId != null)
                device["MesDeviceId"] = MesDeviceId;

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
            return (IOCommand)Project.Objects["IOCommand"];
        }

        public static JObject IoTag(string name, string classType, string register, string regNo, string dataType, string tagType = "IO")
        {
            return new JObject
            {
                ["ClassType"] = classType,
                ["Name"] = name,
                ["TagType"] = tagType,
                ["ReadWriteMode"] = "ReadOnly",
                ["MinValue"] = 0,
                ["MaxValue"] = 100000,
                ["Address"] = new JObject
                {
                    ["Register"] = register,
                    ["RegNo"] = regNo,
                    ["DataType"] = dataType,
                    ["RwMode"] = "ReadOnly",
                    ["Length"] = 1,
                    ["Cycle"] = 1000
                }
            };
        }

        /// <summary>Writes a file into the watched folder (UTF-8, lines joined with CRLF).</summary>
        public string Drop(string name, params string[] lines)
        {
            var path = Path.Combine(Data, name);
            File.WriteAllText(path, string.Join("\r\n", lines) + "\r\n");
            return path;
        }

        /// <summary>The board record the driver put into the "生产过程数据" tag, once one is there.</summary>
        public T Board<T>(IOCommand io, int ms = 12000) where T : class
        {
            T value = null;
            WaitFor(() => (value = io.ReadIOTag("IO.Dev1." + BoardTag) as T) != null, ms);
            return value;
        }

        public static bool WaitFor(Func<bool> condition, int ms = 12000)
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

        public void Dispose()
        {
            Project?.Stop();
            try
            {
                Directory.Delete(_dir, true);
            }
            catch (Exception)
            {
            }
        }
    }
}
