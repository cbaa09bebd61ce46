using System;
using Xunit;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.IOCore.Channel.Net;
using ZALVIRIO.SCADA.IOCore.Channel.Serial;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.Siemens.Tests
{
    /// <summary>
    /// A new device of each Siemens driver as the registry the runner ships describes it: its RunType
    /// creates the device, whose default channel is the .dcfg's ChannelType (ISO-on-TCP port 102).
    /// </summary>
    public class RegistryTests
    {
        [Theory]
        [InlineData("S71200", typeof(NetChannel))]
        [InlineData("S7300", typeof(NetChannel))]
        [InlineData("S7200Smart", typeof(NetChannel))]
        [InlineData("S7200", typeof(SerialChannel))]
        public void RunTypeCreatesDevice_WithDefaultChannel(string name, Type channelType)
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var info = DriveInfo.GetDriveInfo(name);
            var device = CreateInstanceHelper.CreateInstance<BaseDevice>(info.RunType);
            Assert.NotNull(device);
            device.DeviceType = name;
            var channel = device.CreateDefalutChannel();
            Assert.IsType(channelType, channel);
            if (channel.RemoteConfig is NetConfig net)
                Assert.Equal(102, net.Port);
        }
    }
}
