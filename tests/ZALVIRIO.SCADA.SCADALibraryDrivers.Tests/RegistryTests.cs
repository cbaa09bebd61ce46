using System;
using System.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.SCADALibraryDrivers.Tests
{
    /// <summary>
    /// The driver registry the runner ships (IODrives.syscfg and the .dcfg files): each driver here
    /// is listed, and its RunType and ChannelType create the classes by file name.
    /// </summary>
    public class RegistryTests
    {
        [Fact]
        public void ShippedRegistry_ListsTheDriversAndTheirTypesLoad()
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            foreach (var name in new[] { "CDT", "IEC102", "IEC104", "VBL10" })
            {
                var info = IODriveInfo.GetAllDrives().Single(d => d.Name == name).LoadDriveInfo();
                Assert.True(CreateInstanceHelper.CreateInstance<BaseDevice>(info.RunType) != null, info.RunType);
                Assert.True(CreateInstanceHelper.CreateInstance<ZALVIRIO.SCADA.IOCore.Channel.Channel>(info.ChannelType) != null, info.ChannelType);
                Assert.NotEmpty(info.RegisterInfos);
            }
        }
    }
}
