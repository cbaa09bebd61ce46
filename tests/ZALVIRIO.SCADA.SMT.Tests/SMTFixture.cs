using System;
using System.IO;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.Tests;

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
                ["Channels"] = new JArray(VirtualChannel()),
                ["IoTags"] = ioTags
            };
            if (MesDeviceId != null)
                device["MesDeviceId"] = MesDeviceId;

            Project = DriverProjectFixture.Start(device);
            return Io(Project);
        }

        public static JObject IoTag(string name, string classType, string register, string regNo, string dataType, string tagType = "IO")
            => IoTagJson(name, classType, register, regNo, dataType, "ReadOnly", 0, 100000, cycle: 1000, tagType: tagType);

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

        public static bool WaitFor(Func<bool> condition, int ms = 12000) => DriverProjectFixture.WaitFor(condition, ms);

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
