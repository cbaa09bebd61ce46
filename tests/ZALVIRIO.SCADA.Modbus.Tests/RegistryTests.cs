using System;
using Xunit;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.IOCore.Channel.Net;
using ZALVIRIO.SCADA.IOCore.Channel.Serial;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.Modbus.Tests
{
    /// <summary>
    /// A new device of each driver as the registry the runner ships describes it: its RunType
    /// creates the device, whose default channel is the .dcfg's ChannelType at DefaultIp:DefaultPort.
    /// </summary>
    public class RegistryTests
    {
        [Theory]
        [InlineData("Modbus", typeof(NetChannel))]
        [InlineData("DVP", typeof(SerialChannel))]
        [InlineData("DranoTia", typeof(SerialChannel))]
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
            {
                Assert.Equal("127.0.0.1", net.Ip);
                Assert.Equal(502, net.Port);
            }
        }

        [Fact]
        public void DefaultNetChannel_InitBuildsItsClientHandler()
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var device = CreateInstanceHelper.CreateInstance<BaseDevice>(DriveInfo.GetDriveInfo("Modbus").RunType);
            device.DeviceType = "Modbus";
            var channel = (NetChannel)device.CreateDefalutChannel();
            channel.Init();
            Assert.IsType<TcpClientHandler>(channel.NetHandler);
        }
    }
}
