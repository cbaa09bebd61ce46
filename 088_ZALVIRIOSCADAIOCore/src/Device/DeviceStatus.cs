namespace ZALVIRIO.SCADA.IOCore.Device
{
    /// <summary>
    /// 设备运行状态
    /// </summary>
    public enum DeviceStatus
    {
        /// <summary>
        /// 无效
        /// </summary>
        None,
        /// <summary>
        /// 启动状态
        /// </summary>
        Starting,
        /// <summary>
        /// 扫描状态,执行读写
        /// </summary>
        Scanning,
        /// <summary>
        /// 停止状态
        /// </summary>
        Stopping,
        /// <summary>
        /// 复位状态
        /// </summary>
        Resetting,
        /// <summary>
        /// 错误状态
        /// </summary>
        Error,
        /// <summary>
        /// 暂停状态
        /// </summary>
        Disabled,
        /// <summary>
        /// 待机状态
        /// </summary>
        Standby,
        Succeeded,

        // Names the CNC drivers (004) set from their own poll threads: a good read keeps the device
        // scanning, a failed or missing link is an error.
        Connected = Scanning, Normal = Scanning, CommOff = Error, CommunicationError = Error
    }
    /// <summary>
    /// 功能区地址处理方式 20180817
    /// </summary>
    public enum HandleTypes
    {
        /// <summary>
        /// 继续
        /// </summary>
        Continue,
        /// <summary>
        /// 禁止
        /// </summary>
        Disabled
    }
}
