using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.Tests;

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
                ["Channels"] = new JArray(VirtualChannel()),
                ["IoTags"] = tags
            };
            return DriverProjectFixture.Start(device);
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
    }
}
