using System;
using Xunit;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.OPC.Tests
{
    /// <summary>The runner's driver registry (IODrives.syscfg and the .dcfg files) names both OPC drivers.</summary>
    public class RegistryTests
    {
        [Theory]
        [InlineData("OPCUA", "ZALVIRIO.SCADA.IO.OPCUA.OpcUaDevice")]
        [InlineData("OPCDA", "ZALVIRIO.SCADA.IO.OPCDA.OpcDaDevice")]
        public void RunTypeCreatesDevice_WithVirtualChannel(string name, string deviceType)
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var info = DriveInfo.GetDriveInfo(name);
            var device = CreateInstanceHelper.CreateInstance<BaseDevice>(info.RunType);
            Assert.Equal(deviceType, device.GetType().FullName);
            device.DeviceType = name;
            Assert.IsType<VirtualChannel>(device.CreateDefalutChannel());
        }
    }
}
