using System;
namespace ZALVIRIO.SCADA.IOTService.Enum
{
    /// <summary>
    /// 通信类型
    /// </summary>
    public enum ReportModeType
    {
        /// <summary>
        /// 全部数据
        /// </summary>
        All = 0,
        /// <summary>
        /// 定时数据(关键数据)
        /// </summary>
        Timer = 1,
        /// <summary>
        /// 数值改变的数据
        /// </summary>
        ValueChanged = 2,

        /// <summary>
        /// 不变化的数据
        /// </summary>
        None = 3
    }
}
