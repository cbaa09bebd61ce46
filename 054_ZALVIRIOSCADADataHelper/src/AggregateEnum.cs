using System;

namespace ZALVIRIO.SCADA.DataHelper
{
    /// <summary>
    /// LAST is zero, so it means no flag is set and HasFlag(LAST) is true for every value.
    /// </summary>
    [System.Flags]
    public enum AggregateEnum
    {
        /// <summary>
        /// 最后一次
        /// </summary>
        LAST = 0,

        /// <summary>
        /// 第一次
        /// </summary>
        FIRST = 1,

        /// <summary>
        /// 最大数
        /// </summary>
        MAX = 2,

        /// <summary>
        /// 最小数
        /// </summary>
        MIN = 4,

        /// <summary>
        /// 平均数
        /// </summary>
        MEAN = 8
    }
}
