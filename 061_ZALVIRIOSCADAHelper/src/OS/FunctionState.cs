namespace ZALVIRIO.SCADA.Helper.OS
{
    /// <summary>
    /// 功能状态
    /// </summary>
    public enum FunctionState
    {
        /// <summary>
        /// 没有发现测功能
        /// </summary>
        NotFound = 1,
        /// <summary>
        /// 没有启动功能
        /// </summary>
        NotStart = 2,
        /// <summary>
        /// 功能已经启动中
        /// </summary>
        Running = 3,
    }
}
