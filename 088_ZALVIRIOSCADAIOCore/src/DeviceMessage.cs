namespace ZALVIRIO.SCADA.IOCore
{
    /// <summary>
    /// 枚举定义：设备通信消息
    /// </summary>
    public enum DeviceMessage
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success,
        /// <summary>
        /// 失败
        /// </summary>
        Failed
    }
}
