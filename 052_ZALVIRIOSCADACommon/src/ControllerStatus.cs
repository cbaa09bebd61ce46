namespace ZALVIRIO.SCADA.Common
{
    /// <summary>
    /// 项目状态
    /// </summary>
    public enum ControllerStatus
    {
        /// <summary>
        /// 未定义
        /// </summary>
        None = 0,
        /// <summary>
        /// 初始化中
        /// </summary>
        Initing = 1,
        /// <summary>
        /// 启动中
        /// </summary>
        Starting = 2,
        /// <summary>
        /// 运行中
        /// </summary>
        Running = 3,
        /// <summary>
        /// 停止中
        /// </summary>
        Stopping = 4,
        /// <summary>
        /// 重置中
        /// </summary>
        Reseting = 5,
        Stopped = 6,
        Initialized = 7,
        Ready = 8,
        Normal = 9,
        Offline = 10,
        Locked = 11,
        Maintain = 12,
        Activated = 13,
        ResetDevice = 14,
    }
}
