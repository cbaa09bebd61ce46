using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.Tag;

namespace ZALVIRIO.SCADA.IO.Tests
{
    /// <summary>
    /// The IO and Tag modules as the program joins them: a project with a Simulator device whose
    /// IO tags link to Tag-module tags, used through IOCommand and TagCommand as the WebAPI calls them.
    /// </summary>
    public class IOTests
    {
        private static IOCommand Io(IProject project) => (IOCommand)project.Objects["IOCommand"];

        private static TagCommand Tags(IProject project) => (TagCommand)project.Objects["TagCommand"];

        private static double D(object value) => Convert.ToDouble(value);

        [Fact]
        public void SimulatorValues_ChangeEveryCycle_InIOTagsAndLinkedTags()
        {
            var project = IOFixture.Start();
            var io = Io(project);
            var tags = Tags(project);

            Assert.True(IOFixture.WaitFor(() => D(io.ReadIOTag("IO.Sim1.Increase")) > 0));
            var first = D(io.ReadIOTag("IO.Sim1.Increase"));
            var firstSine = D(io.ReadIOTag("IO.Sim1.Sine"));
            Assert.True(IOFixture.WaitFor(() => D(io.ReadIOTag("IO.Sim1.Increase")) > first && D(io.ReadIOTag("IO.Sim1.Sine")) != firstSine));

            // The linked Tag-module tags follow the IO tags.
            Assert.True(IOFixture.WaitFor(() => D(tags.ReadTag("Tag.Demo.Increase")) >= first + 1));
            Assert.True(IOFixture.WaitFor(() => D(tags.ReadTag("Tag.Demo.Sine")) == D(io.ReadIOTag("IO.Sim1.Sine"))));
            Assert.Equal(1, project.Objects["IO.Sim1.Sine"] is ITag t ? t.QualityStamp : -1);
        }

        [Fact]
        public void Writes_ReachTheDeviceAndReadBack_ReadOnlyTagRefused()
        {
            var project = IOFixture.Start();
            var io = Io(project);
            var tags = Tags(project);
            Assert.True(IOFixture.WaitFor(() => io.GetDeviceStatus("IO.Sim1") == (int)DeviceStatus.Scanning));

            Assert.True(io.WriteIOTag("IO.Sim1.Static", 123.5));
            Assert.True(IOFixture.WaitFor(() => D(io.ReadIOTag("IO.Sim1.Static")) == 123.5 && D(tags.ReadTag("Tag.Demo.Static")) == 123.5));

            // A write to the linked Tag-module tag goes down to the device too.
            tags.WriteTag("Tag.Demo.Static", 456.0);
            Assert.True(IOFixture.WaitFor(() => D(io.ReadIOTag("IO.Sim1.Static")) == 456.0));

            // Increase is writable and continues from the value written.
            Assert.True(io.WriteIOTag("IO.Sim1.Increase", 700));
            Assert.True(IOFixture.WaitFor(() => D(io.ReadIOTag("IO.Sim1.Increase")) >= 700));

            Assert.False(io.WriteIOTag("IO.Sim1.Sine", 5.0));
            Assert.False(io.WriteIOTag("IO.Sim1.NoSuchTag", 5.0));
        }

        [Fact]
        public void WriteOnlyDevice_SendsTheWritesItCached()
        {
            var project = IOFixture.Start(ioLink => ioLink["Devices"][0]["ReadWriteMode"] = "WriteOnly");
            var io = Io(project);
            Assert.True(IOFixture.WaitFor(() => io.GetDeviceStatus("IO.Sim1") == (int)DeviceStatus.Scanning));

            Assert.True(io.WriteIOTag("IO.Sim1.Static", 77.0));
            // The cached write is sent, so the tag does not stay Writing.
            Assert.True(IOFixture.WaitFor(() => ((IOCore.Tag.IIOTag)project.Objects["IO.Sim1.Static"]).WriteValueStatus != IOCore.Tag.WriteValueStatus.Writing));
        }

        [Fact]
        public void IOCommand_ReadsWritesAndControlsDevices()
        {
            var project = IOFixture.Start();
            var io = Io(project);
            Assert.True(IOFixture.WaitFor(() => io.GetDeviceStatus("IO.Sim1") == (int)DeviceStatus.Scanning));

            Assert.True(io.WriteIOTags(new Dictionary<string, object> { { "IO.Sim1.Raw1", 11.0 }, { "IO.Sim1.Raw2", 22.0 } }));
            Assert.True(IOFixture.WaitFor(() => io.ReadIOTags(new List<string> { "IO.Sim1.Raw1", "IO.Sim1.Raw2" }).Select(D).SequenceEqual(new[] { 11.0, 22.0 })));
            Assert.Null(io.ReadIOTag("IO.Sim1.NoSuchTag"));

            var info = io.GetDevicesInfo().Single();
            Assert.Equal("IO.Sim1", info.DevicePath);
            Assert.Equal(io.GetIOTagCount(), info.TagCount);

            io.StopDevice("IO.Sim1");
            Assert.Equal((int)DeviceStatus.None, io.GetDeviceStatus("IO.Sim1"));
            System.Threading.Thread.Sleep(300);
            var stopped = D(io.ReadIOTag("IO.Sim1.Increase"));
            System.Threading.Thread.Sleep(600);
            Assert.Equal(stopped, D(io.ReadIOTag("IO.Sim1.Increase")));

            io.StartDevice("IO.Sim1");
            Assert.True(IOFixture.WaitFor(() => io.GetDeviceStatus("IO.Sim1") == (int)DeviceStatus.Scanning && D(io.ReadIOTag("IO.Sim1.Increase")) != stopped));

            Assert.True(io.RestartDevice("IO.Sim1").IsSuccess);
            Assert.True(IOFixture.WaitFor(() => io.GetDeviceStatus("IO.Sim1") == (int)DeviceStatus.Scanning));
            Assert.False(io.RestartDevice("IO.NoSuchDevice").IsSuccess);
            Assert.Equal(-1, io.GetDeviceStatus("IO.NoSuchDevice"));
        }

        [Fact]
        public void DeviceStateQueries_WithAnUnknownDevicePath_ReportTheKnownDevice()
        {
            var project = IOFixture.Start();
            var io = Io(project);
            Assert.True(IOFixture.WaitFor(() => io.GetDeviceStatus("IO.Sim1") == (int)DeviceStatus.Scanning));
            var names = new List<string> { "IO.Sim1", "IO.NoSuchDevice" };

            var online = io.GetDeviceIsOnLine(names);
            Assert.True(online["IO.Sim1"]);
            Assert.False(online["IO.NoSuchDevice"]);
            Assert.Equal(new[] { "IO.Sim1" }, io.GetDeviceRunState(names).Keys);
        }

        [Fact]
        public void PropertySearch_TotalCountIsEveryTag_NotThePage()
        {
            var project = IOFixture.Start();

            var ioPage = Io(project).SearchProperties("IO.Sim1", 0, 2);
            Assert.Equal(2, ioPage.Data.Items.Single().Properties.Count);
            Assert.Equal(Io(project).GetIOTagCount(), ioPage.Data.TotalCount);

            var tagPage = Tags(project).SearchProperties("Tag.Demo", 0, 2);
            Assert.Equal(2, tagPage.Data.Items.Single().Properties.Count);
            Assert.Equal(4, tagPage.Data.TotalCount);
        }

        [Fact]
        public void TagCommand_ReadsWritesAndSearches()
        {
            var project = IOFixture.Start();
            var tags = Tags(project);

            Assert.True(tags.WriteTag("Tag.Demo.Random", 5.0) || D(tags.ReadTag("Tag.Demo.Random")) >= 0);
            var values = tags.ReadTags(new List<string> { "Tag.Demo.Increase", "Tag.Version" });
            Assert.Equal(2, values.Count);
            Assert.Equal(false, tags.ReadTag("Tag.NoSuchTag"));
            Assert.False(tags.WriteTag("Tag.NoSuchTag", 1));
            Assert.False(tags.WriteTags(new Dictionary<string, object> { { "Tag.Demo.Random", 5.0 }, { "Tag.NoSuchTag", 1 } }));
            Assert.False(tags.WriteTags(new[] { Tuple.Create("Tag.NoSuchTag", (object)1, (ushort)192, DateTime.Now) }));

            var found = tags.SearchProperties("Tag.Demo", 0, 100);
            Assert.Equal(200, found.Code);
            Assert.Contains(found.Data.Items.SelectMany(e => e.Properties ?? new List<Tag.HMIModels.EntityProperty>()), p => p.FullName == "Tag.Demo.Sine");
            Assert.True(tags.GetTagCount() > 4);
        }

        [Fact]
        public void Conversions_LinearSqrtValueTableBcdExpression()
        {
            var project = IOFixture.Start();
            var io = Io(project);
            Assert.True(IOFixture.WaitFor(() => io.GetDeviceStatus("IO.Sim1") == (int)DeviceStatus.Scanning));

            io.WriteIOTags(new Dictionary<string, object>
            {
                { "IO.Sim1.Raw1", 500.0 }, { "IO.Sim1.Raw2", 100.0 }, { "IO.Sim1.Raw3", 2.0 }, { "IO.Sim1.Raw4", 37.0 }, { "IO.Sim1.Raw5", 9.0 }
            });

            Assert.True(IOFixture.WaitFor(() => D(io.ReadIOTag("IO.Sim1.Linear")) == 50));   // 500 of 0..1000 -> 0..100
            Assert.True(IOFixture.WaitFor(() => D(io.ReadIOTag("IO.Sim1.Sqrt")) == 10));     // sqrt(100)
            Assert.True(IOFixture.WaitFor(() => D(io.ReadIOTag("IO.Sim1.Table")) == 20));    // table 2 -> 20
            Assert.True(IOFixture.WaitFor(() => D(io.ReadIOTag("IO.Sim1.Bcd")) == 25));      // 0x25 -> 25
            Assert.True(IOFixture.WaitFor(() => D(io.ReadIOTag("IO.Sim1.Expr")) == 42));     // "6*7"
        }

        [Fact]
        public void DriverRegistry_ListsRegistersAndUninstalls()
        {
            var dir = Path.Combine(Path.GetTempPath(), "drives-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "IODrives.syscfg"), Path.Combine(dir, "IODrives.syscfg"));
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Simulator.dcfg"), Path.Combine(dir, "Simulator.dcfg"));
            File.WriteAllText(Path.Combine(dir, "Fake.dll"), "x");
            var old = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                var simulator = IODriveInfo.GetAllDrives().Single(d => d.Name == "Simulator");
                Assert.Equal("ZALVIRIO.SCADA.IO.Simulator.SimulatorDevice,ZALVIRIO.SCADA.IO.Simulator.dll", simulator.LoadDriveInfo().RunType);
                Assert.Contains(IOCore.Config.DriveInfo.GetDriveInfo("Simulator").RegisterInfos, r => r.Register == "Sine");

                Assert.True(IODriveInfo.RegisterDrive("Fake", "Fake.dcfg", "Maker", "Test", "fake driver", new List<string> { "Fake.dll" }));
                Assert.False(IODriveInfo.RegisterDrive("Fake", "Fake.dcfg", "Maker", "Test", "again", new List<string>()));
                Assert.Contains(IODriveInfo.GetAllDrives(), d => d.Name == "Fake");

                Assert.True(IODriveInfo.UnInstallDrive("Fake"));
                Assert.DoesNotContain(IODriveInfo.GetAllDrives(), d => d.Name == "Fake");
                Assert.False(File.Exists(Path.Combine(dir, "Fake.dll")));
                Assert.Contains(IODriveInfo.GetAllDrives(), d => d.Name == "Simulator");
            }
            finally
            {
                Environment.CurrentDirectory = old;
            }
        }

        [Fact]
        public void DriverRegistry_RegisterKeepsCustomDriversOutOfTheBuiltInFile()
        {
            var dir = Path.Combine(Path.GetTempPath(), "drives-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "IODrives.syscfg"), Path.Combine(dir, "IODrives.syscfg"));
            File.WriteAllText(Path.Combine(dir, "CustomIODrives.syscfg"), "[{\"Name\":\"Custom1\",\"FilePath\":\"Custom1.dcfg\"}]");
            var old = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                Assert.True(IODriveInfo.RegisterDrive("Fake", "Fake.dcfg", "Maker", "Test", "fake driver", new List<string>()));
                Assert.Single(IODriveInfo.GetAllDrives(), d => d.Name == "Custom1");
            }
            finally
            {
                Environment.CurrentDirectory = old;
            }
        }

        [Fact]
        public void SystemTags_VersionAndCounts_LicenceCountSeesDevicesAndTags()
        {
            var project = IOFixture.Start();
            Assert.True(IOFixture.WaitFor(() => !string.IsNullOrEmpty(((ITag)project.Objects["Tag.Version"]).Value as string)));
            var io = Io(project);
            Assert.True(IOFixture.WaitFor(() => Convert.ToInt32(((ITag)project.Objects["Tag.IOCount"]).Value) == io.GetIOTagCount()));
            Assert.True(IOFixture.WaitFor(() => Convert.ToInt32(((ITag)project.Objects["Tag.DeviceCount"]).Value) == 1));

            // The runner's licence check counts the project's devices and their tags.
            var tags = project.Objects.Values.OfType<BaseDevice>().Sum(d => d.IoTags.Count);
            Assert.Equal(io.GetIOTagCount(), tags);
            new MELLARIARunner.Helper.AuthHelper().Start();
            var check = ZALVIRIO.SCADA.Helper.SoftAuthorizationManager.OnAuthorizationCheck;
            Assert.Equal("", check(new LicenseInfo { MaxDeviceCount = 1, MaxTagCount = tags }));
            Assert.Contains("设备数量授权不足", check(new LicenseInfo { MaxDeviceCount = 0 }));
            Assert.Contains("IOTag数量超出", check(new LicenseInfo { MaxDeviceCount = 1, MaxTagCount = tags - 1 }));
        }
    }
}
