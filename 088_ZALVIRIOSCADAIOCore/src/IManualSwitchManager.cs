namespace ZALVIRIO.SCADA.IOCore
{
    /// <summary>
    /// 接口定义：冗余手动切换管理
    /// </summary>
    public interface IManualSwitchManager
    {
        /// <summary>
        /// 执行手动切换
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        bool ManualSwitch(RDDCSwitchContext context);
    }

    /// <summary>
    /// 冗余切换类型
    /// </summary>
    public enum RDDCSwitchType
    {
        /// <summary>
        /// Says whether a manual switch moves to a redundant device or to a redundant channel.
        /// </summary>
        Device,
        Channel
    }

    /// <summary>
    /// 切换来源类型
    /// </summary>
    public enum SourceType
    {
        /// <summary>
        /// Names what kind of object raised a switch request. It is kept separate from the switch
        /// type above.
        /// </summary>
        Channel,
        Device
    }

    /// <summary>
    /// 切换原因
    /// </summary>
    public enum SwitchReason
    {
        /// <summary>
        /// 设备故障
        /// </summary>
        DeviceError,
        /// <summary>
        /// 通信故障
        /// </summary>
        CommError,
        /// <summary>
        /// 手动切换
        /// </summary>
        Manual
    }
}
