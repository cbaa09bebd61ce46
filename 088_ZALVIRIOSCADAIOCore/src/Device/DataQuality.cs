namespace ZALVIRIO.SCADA.IOCore.Device
{
    /// <summary>
    ///     数据质量码定义：当数据未被成功获取或是标签点处于工程师手工更改状态时，数据质量为BAD，
    ///     这些点的数据也不更新到数据库；
    ///                     标签点还处于调试模式时，数据质量为UNCERTAIN，但修改后的数据依然更新到数据库；
    /// </summary>
    public enum DataQuality
    {
        /// <summary>
        ///     视为不可用
        /// </summary>
        Unknown = 0,

        /// <summary>
        ///     良好品质，数据采集正确
        /// </summary>
        Good = 1,

        /// <summary>
        ///     默认品质，实时数据服务启动时初始化的数据品质，
        ///     数据的品质信息还没有确定，可能出现的原因是通道尚未成功打开或是采集完整性还没有达到稳定状态；
        /// </summary>
        DefaultNoQuality = 2,

        /// <summary>
        ///     视为不可用(坏)
        /// </summary>
        BadUnknown = 3,

        /// <summary>
        ///     视为不可用
        /// </summary>
        BadOverLimit = 4,

        /// <summary>
        ///     视为不可用(坏)
        /// </summary>
        BadConvert = 5,

        #region Device Fault

        /// <summary>
        ///     视为不可用
        ///     设备故障，通讯发生错误
        /// </summary>
        BadCommunicationError = 6,

        /// <summary>
        ///     视为不可用
        ///     设备故障，设备处于故障状态
        /// </summary>
        BadDeviceFailure = 7,

        /// <summary>
        ///     无法认定数据质量
        ///     设备处于备用状态
        /// </summary>
        UncertainReason = 8,

        #endregion
        /// <summary>
        ///     视为不可用
        /// WebAPI设备通讯无响应，连接不上
        /// </summary>
        BadWebApiCommunication = 32,
        /// <summary>
        /// 历史数据首次写入的状态
        /// </summary>
        HDAInitValue = 99,

        // Other names callers use (one enum for the whole tree).
        Bad = BadUnknown,
        BAD = BadUnknown,
        BadQuality = BadUnknown,
        UnknowDataQuality = Unknown,
        UnCertain = UncertainReason,
        NotConnectDevice = BadCommunicationError,
        BadLastValue = 9

        
    }
}
