namespace ZALVIRIO.SCADA.IOCore.Device
{
    /// <summary>
    /// 枚举定义：运行状态
    /// 挂机--待机--运行--故障
    /// </summary>
    public enum RunState
    {
        /// <summary>
        /// 初值，未知状态
        /// </summary>
        UnKnown,
        /// <summary>
        /// 运行状态
        /// </summary>
        Running,
        /// <summary>
        /// 待机状态
        /// </summary>
        Standby,
        /// <summary>
        /// 故障状态
        /// </summary>
        Fault,
        /// <summary>
        /// 挂起状态
        /// </summary>
        Off,

        // Other names drivers use (one enum for the whole tree).
        Failed = Fault,
        Disconnected = Off,
        Failure = Fault, Normal = Running   // HJ212 (040)
    }
}
