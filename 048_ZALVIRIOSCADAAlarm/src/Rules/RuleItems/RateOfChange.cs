namespace ZALVIRIO.SCADA.Alarm.Rules.RuleItems
{
    /// <summary>
    /// 单方向变化类型
    /// </summary>
    public enum RateOneWayType
    {
        /// <summary>
        /// 增加报警
        /// </summary>
        Increase = 1,

        /// <summary>
        /// 减少报警
        /// </summary>
        Decrease = 2,
    }

    /// <summary>
    /// 变化率检测单位
    /// </summary>
    public enum ROCUnitType
    {
        /// <summary>
        /// 秒
        /// </summary>
        Second = 1,

        /// <summary>
        /// 分钟
        /// </summary>
        Minute = 2,

        /// <summary>
        /// 小时
        /// </summary>
        Hour = 4,
    }

    /// <summary>
    /// 变化率方式
    /// </summary>
    public enum RateOfChangeType
    {
        /// <summary>
        /// 绝对值
        /// </summary>
        Absolute = 2,
        /// <summary>
        /// 百分比
        /// </summary>
        Percent = 1,
    }
}
