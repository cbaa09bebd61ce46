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
    }
}
