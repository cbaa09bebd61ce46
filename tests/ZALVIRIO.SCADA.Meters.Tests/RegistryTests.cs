using System;
using Xunit;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.IOCore.Channel;
using ZALVIRIO.SCADA.IOCore.Channel.Net;
using ZALVIRIO.SCADA.IOCore.Channel.Serial;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.Meters.Tests
{
    /// <summary>
    /// A new device of each meter driver as the registry the runner ships describes it: its RunType
    /// creates the device, whose default channel is the .dcfg's ChannelType.
    /// </summary>
    public class RegistryTests
    {
        [Theory]
        [InlineData("PW3337", typeof(NetChannel))]
        [InlineData("PW3335", typeof(NetChannel))]
        [InlineData("EAPSocket", typeof(NetChannel))]
        [InlineData("DalneNia", typeof(SerialChannel))]
        [InlineData("DLT645", typeof(SerialChannel))]
        [InlineData("HJ212_2017", typeof(VirtualChannel))]
        public void RunTypeCreatesDevice_WithDefaultChannel(string name, Type channelType)
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var info = DriveInfo.GetDriveInfo(name);
            var device = CreateInstanceHelper.CreateInstance<BaseDevice>(info.RunType);
            Assert.NotNull(device);
            device.DeviceType = name;
            Assert.IsType(channelType, device.CreateDefalutChannel());
        }
    }
}
