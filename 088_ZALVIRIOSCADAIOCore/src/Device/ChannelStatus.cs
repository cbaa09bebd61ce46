namespace ZALVIRIO.SCADA.IOCore.Device
{
    /// <summary>
    /// 枚举定义：设备通道状态
    /// </summary>
    public enum ChannelStatus
    {
        /// <summary>
        /// 初值，未知状态
        /// </summary>
        UnKnown,
        /// <summary>
        /// 通道处于工作状态
        /// </summary>
        Communicate,
        /// <summary>
        /// 通道处于故障状态
        /// </summary>
        Error,
        /// <summary>
        /// 通道处于看门狗状态，处于中断状态，只可被动恢复，不可主动恢复
        /// </summary>
        Interrupt
    }
}
