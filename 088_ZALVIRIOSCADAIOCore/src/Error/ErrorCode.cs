namespace ZALVIRIO.SCADA.IOCore.Error
{
    /// <summary>
    /// 枚举定义：驱动通信故障类型
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// 非法地址
        /// </summary>
        IllegalAddress,
        /// <summary>
        /// 非法数据值
        /// </summary>
        IllegalDataValue,
        /// <summary>
        /// 装置故障
        /// </summary>
        DeviceError,
        /// <summary>
        /// 装置繁忙
        /// </summary>
        DeviceBusy,
        /// <summary>
        /// 读取数据校验失败
        /// </summary>
        DeviceVerifyFailed,
        /// <summary>
        /// 不支持的命令类型
        /// </summary>
        UnsupportedCommand,
        /// <summary>
        /// 访问内存保护错误（19）
        /// </summary>
        ProtectedMemory,
        /// <summary>
        /// 无法确定内容错误（7）
        /// </summary>
        UnableDetermine,
        /// <summary>
        /// 校验数据失败
        /// </summary>
        VerifyFailed,
        /// <summary>
        /// 不符合协议内容
        /// </summary>
        NoConformProtocol,
        /// <summary>
        /// 设备没有响应或响应错误
        /// </summary>
        DeviceNoResponse,
        // Further codes callers report.
        Error,
        InvalidArgument,
        SensorBurnOut,
        ValueOutOfRange,
        ReceiveFailure,
        None,
        Success = None
    }
}
