using System;

namespace ZALVIRIO.SCADA.IOCore.Channel
{
    /// <summary>
    /// 通道的设备抽象基类
    /// </summary>
    public abstract class ChannelDev
    {
        /// <summary>
        /// 通道的本地参数
        /// </summary>
        public abstract object ChannelExConfig { get; set; }
        /// <summary>
        /// 通道的远端参数
        /// </summary>
        public abstract object ChannelRemoteExConfig { get; set; }

        /// <summary>
        /// 通道的公共参数
        /// </summary>
        public ChannelConfig ChannelConfig { get; set; }

        /// <summary>
        /// The type of the configuration UI for this channel kind.
        /// </summary>
        public abstract Type UICofigType { get; }
    }
}
