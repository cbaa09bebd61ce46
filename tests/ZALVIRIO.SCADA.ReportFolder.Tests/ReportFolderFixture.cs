using System;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZALVIRIO.SCADA.ReportFolder.Tests
{
    /// <summary>
    /// Runs a copy of the test project with one report-folder device in Modules/IOLink.scfg as the
    /// runner does (ServerHost.LoadProject, Init, Start). The device's tags are the ones its driver
    /// makes from its [TagRegister] model (CreateDefaultAddresses, as the designer saves them).
    /// </summary>
    internal static class ReportFolderFixture
    {
        public static string TempDir(string name)
        {
            var dir = Path.Combine(Path.GetTempPath(), "rftest-" + Guid.NewGuid().ToString("N").Substring(0, 8), name);
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The driver named in IODrives.syscfg, its device made by its RunType with the given settings
        /// and its model tags, loaded and started in a project.
        /// </summary>
        public static IProject Start(string driveName, string deviceName, object setting)
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var info = ZALVIRIO.SCADA.IOCore.Config.DriveInfo.GetDriveInfo(driveName);
            var designed = CreateInstanceHelper.CreateInstance<BaseDevice>(info.RunType);
            Assert.NotNull(designed);
            designed.CreateDefaultAddresses();
            var tags = new JArray();
            foreach (var tag in designed.IoTags)
                tags.Add(TagJson(tag));
            var config = setting as JObject ?? JObject.FromObject(setting);
            config["ClassType"] = designed.ClassType.Replace("Device,", "DeviceSetting,");
            var device = new JObject
            {
                ["ClassType"] = designed.ClassType,
                ["Name"] = deviceName,
                ["DeviceType"] = driveName,
                ["DeviceGroupName"] = "IO",
                ["Enable"] = true,
                ["ReadWriteMode"] = "ReadOnly",
                ["ProtocolConfig"] = config,
                ["Channels"] = new JArray(new JObject
                {
                    ["ClassType"] = "ZALVIRIO.SCADA.IOCore.Channel.VirtualChannel,ZALVIRIO.SCADA.IOCore.dll",
                    ["Name"] = "VirtualChannel1"
                }),
                ["IoTags"] = tags
            };
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var dir = Path.Combine(Path.GetTempPath(), "rfproj-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(dir, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            var ioLinkFile = Path.Combine(dir, "Modules", "IOLink.scfg");
            var ioLink = JObject.Parse(File.ReadAllText(ioLinkFile));
            ((JArray)ioLink["Devices"]).Add(device);
            File.WriteAllText(ioLinkFile, ioLink.ToString());

            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            var project = host.LoadProject(Path.Combine(dir, "IO.sproj"));
            Assert.NotNull(project);
            project.Init();
            Assert.True(project.Start());
            return project;
        }

        /// <summary>The saved form of a tag as the driver made it (type, name, range, address).</summary>
        private static JObject TagJson(IIOTag tag)
        {
            var json = new JObject
            {
                ["ClassType"] = tag.ClassType,
                ["Name"] = tag.Name,
                ["Description"] = tag.Description,
                ["TagType"] = tag.TagType.ToString(),
                ["ReadWriteMode"] = tag.ReadWriteMode.ToString(),
                ["Address"] = new JObject
                {
                    ["Register"] = tag.Address?.Register,
                    ["RegNo"] = tag.Address?.RegNo,
                    ["RwMode"] = tag.ReadWriteMode.ToString()
                }
            };
            foreach (var range in new[] { "MaxValue", "MinValue" })
            {
                var property = tag.GetType().GetProperty(range);
                if (property != null)
                    json[range] = JToken.FromObject(property.GetValue(tag));
            }
            return json;
        }

        public static object Read(IProject project, string fullName) => ((IOCommand)project.Objects["IOCommand"]).ReadIOTag(fullName);

        public static string Text(IProject project, string fullName) => Read(project, fullName)?.ToString();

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
    }
}
