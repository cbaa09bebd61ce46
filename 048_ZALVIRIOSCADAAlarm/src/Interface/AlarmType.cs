using System;

namespace ZALVIRIO.SCADA.Alarm.Interface
{
    /// <summary>
    /// 报警违约状态
    /// </summary>
    [Flags]
    public enum AlarmStatus : int
    {
        /// <summary>
        /// 报警
        /// </summary>
        Alarm = 1,
        /// <summary>
        /// 确认
        /// </summary>
        Acked = 2,
        /// <summary>
        /// 报警并且确认
        /// </summary>
        AlarmAcked = 3,
        /// <summary>
        /// Threshold, not a state of its own: a status above it carries the recovery flag (or is
        /// Remove), one at or below it is still an open alarm.
        /// </summary>
        AutoRecovery = 3,
        /// <summary>
        /// The acknowledged bit, tested as (status &amp; AckedMask) &gt; 0.
        /// </summary>
        AckedMask = 2,
        /// <summary>
        /// 恢复
        /// </summary>
        Recovery = 4,
        /// <summary>
        /// 报警并恢复
        /// </summary>
        AlarmRecovery = 5,
        /// <summary>
        /// 报警并确认并恢复
        /// </summary>
        AlarmAckedRecovery = 7,
        /// <summary>
        /// 删除
        /// </summary>
        Remove = 8,
    }

    /// <summary>
    /// 报警等级
    /// </summary>
    public enum AlarmLevel : int
    {
        /// <summary>
        /// 提示
        /// </summary>
        Info = 1,
        /// <summary>
        /// 次要报警
        /// </summary>
        Minor = 2,
        /// <summary>
        /// 中等报警
        /// </summary>
        Medium = 4,
        /// <summary>
        /// 主要报警
        /// </summary>
        Major = 8,
        /// <summary>
        /// 严重报警
        /// </summary>
        Serious = 16,
    }

    /// <summary>
    /// 报警规则类型
    /// </summary>
    public enum AlarmRuleType : int
    {
        /// <summary>
        /// 模拟量限值
        /// </summary>
        AnalogLimit = 1,

        /// <summary>
        /// 模拟量偏差报警
        /// </summary>
        AnalogDeviation = 2,

        /// <summary>
        /// 模拟量条件报警
        /// </summary>
        AnalogCondition = 4,

        /// <summary>
        /// 模拟量变化率
        /// </summary>
        AnalogRate = 8,

        /// <summary>
        /// 数字量预设值报警
        /// </summary>
        DigitalPreset = 16,

        /// <summary>
        /// 字符串预设值报警
        /// </summary>
        StringPreset = 32,

        /// <summary>
        /// 字符串变化报警
        /// </summary>
        StringChanged = 64,
    }
}
