namespace ZALVIRIO.SCADA.IOCore.Channel
{
    /// <summary>
    /// 枚举定义：通讯模式
    /// </summary>
    public enum ChannelMode
    {
        /// <summary>
        /// 同步
        /// </summary>
        Sync,
        /// <summary>
        /// 异步
        /// </summary>
        Asyn,
        /// <summary>
        /// 混合
        /// </summary>
        Auto
    }   
}
