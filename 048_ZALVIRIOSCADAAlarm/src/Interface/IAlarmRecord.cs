using System;

namespace ZALVIRIO.SCADA.Alarm.Interface
{
    /// <summary>
    /// 报警记录
    /// </summary>
    public interface IAlarmRecord
    {
        /// <summary>
        /// 报警Id
        /// </summary>
        long AlarmID { get; set; }

        /// <summary>
        /// 报警源路径
        /// </summary>
        string LinkAlarmPath { get; set; }

        /// <summary>
        /// 报警类型
        /// </summary>
        string AlarmType { get; set; }

        /// <summary>
        /// 报警等级
        /// </summary>
        AlarmLevel AlarmLevel { get; set; }

        /// <summary>
        /// 当前值
        /// </summary>
        object AlarmValue { get; set; }

        /// <summary>
        /// 模拟量子报警值
        /// </summary>
        string AlarmChildrenValue { get; set; }

        /// <summary>
        /// 设备Code
        /// </summary>
        string AssetsCode { get; set; }

        /// <summary>
        /// 限制值
        /// </summary>
        object LimitValue { get; set; }

        /// <summary>
        /// 恢复值
        /// </summary>
        object RecoveryValue { get; set; }

        /// <summary>
        /// 报警状态
        /// </summary>
        AlarmStatus AlarmStatus { get; set; }

        /// <summary>
        /// 报警点
        /// </summary>
        string AlarmSource { get; set; }

        /// <summary>
        /// 报警内容
        /// </summary>
        string AlarmContent { get; set; }

        /// <summary>
        /// 报警原因
        /// </summary>
        string AlarmReason { get; set; }

        /// <summary>
        /// 报警时间
        /// </summary>
        DateTime TriggerTime { get; set; }

        /// <summary>
        /// 确认时间
        /// </summary>
        DateTime AckedTime { get; set; }

        /// <summary>
        /// 恢复时间
        /// </summary>
        DateTime RecoveryTime { get; set; }

        /// <summary>
        /// 确认原因
        /// </summary>
        string AckReason { get; set; }

        /// <summary>
        /// 确认用户
        /// </summary>
        string AckSource { get; set; }

        /// <summary>
        /// 改善措施
        /// </summary>
        string ImproveStrategy { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        string Remark { get; set; }

        /// <summary>
        /// 备注说明
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        IAlarmRecord Clone();
    }
}
