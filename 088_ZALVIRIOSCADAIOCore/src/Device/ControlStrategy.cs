namespace ZALVIRIO.SCADA.IOCore.Device
{
    /// <summary>
    /// 枚举定义：采集策略
    /// </summary>
    public enum ControlStrategy
    {
        /// <summary>
        /// 周期采集策略（定时采集）
        /// </summary>
        Poll,
        /// <summary>
        ///  事件采集和周期采集策略
        /// </summary>
        PollAndPush,
        /// <summary>
        /// 事件采集策略
        /// </summary>
        EventPush,
        /// <summary>
        /// 按期限事件采集策略
        /// </summary>
        CyclePush,
        /// <summary>
        /// 周期和按周期限事件采集策略
        /// </summary>
        CycleAndEventPush
    }
}
