namespace ZALVIRIO.SCADA.IOCore.Channel
{
    /// <summary>
    /// 枚举定义：通道状态
    /// </summary>
    public enum ChannelStatus
    {
        /// <summary>
        /// 初值，未知状态
        /// </summary>
        UnKnown,
        /// <summary>
        /// 通道处于正常工作状态
        /// </summary>
        Normal,
        /// <summary>
        /// 通道因通信故障而处于被动状态
        /// </summary>
        Failure,
        /// <summary>
        /// 通道处于待机状态
        /// </summary>
        Standby,

        // The device-side channel states and other callers' names.
        Communicate = Normal,
        Error = Failure,
        Interrupt = 4,
        NotAvailable = 5,
        Open = 6
    }
}
