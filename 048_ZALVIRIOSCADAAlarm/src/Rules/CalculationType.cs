namespace ZALVIRIO.SCADA.Alarm.Rules
{
    /// <summary>
    /// 比较类型
    /// </summary>
    public enum CalculationType
    {
        /// <summary>
        /// 等于
        /// </summary>
        Equal = 1,

        /// <summary>
        /// 大于等于
        /// </summary>
        MoreOrEqual = 2,

        /// <summary>
        /// 小于等于
        /// </summary>
        LessOrEqual = 4,

        /// <summary>
        /// 介于
        /// </summary>
        Between = 8,

        /// <summary>
        /// 大于
        /// </summary>
        Morethan = 16,

        /// <summary>
        /// 小于
        /// </summary>
        Lessthan = 32,
    }
}
