namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    /// <summary>
    /// Realtime publishes at once. Interval publishes on a period.
    /// </summary>
    public enum PublishMode
    {
        /// <summary>
        /// 实时发布
        /// </summary>
        Realtime,

        /// <summary>
        /// 间隔发布
        /// </summary>
        Interval,
        Unique,
        Wait
    }
}
