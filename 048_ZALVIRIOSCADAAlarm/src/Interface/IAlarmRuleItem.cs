using Newtonsoft.Json;
using ZALVIRIO.SCADA.Alarm.Rules.RuleItems;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Alarm.Interface
{
    /// <summary>
    /// 报警规则项，不可以独立报警
    /// 模拟量报警只会对这些规则产生作用
    /// </summary>
    [JsonConverter(typeof(RuleItemJsonConverter))]
    public interface IAlarmRuleItem : IBaseObject
    {
        /// <summary>
        /// 是否启用规则项
        /// </summary>
        bool Enable { get; set; }

        /// <summary>
        /// 报警等级
        /// </summary>
        AlarmLevel AlarmLevel { get; set; }

        /// <summary>
        /// 是否为系统规则，系统规则无法编辑
        /// </summary>
        bool IsSysRule { get; set; }

        /// <summary>
        /// 此报警规则的限制值
        /// </summary>
        object LimitValue { get; set; }

        /// <summary>
        /// 报警信息
        /// </summary>
        string AlarmContent { get; set; }

        /// <summary>
        /// 开始规则项
        /// </summary>
        void Start();

        /// <summary>
        /// 停止规则项
        /// </summary>
        void Stop();

        /// <summary>
        /// 检查规则是否违约
        /// </summary>
        /// <param name="msg">行为</param>
        /// <param name="alarm">报警点</param>
        /// <returns>是否违约</returns>
        bool Check(ValueChangedMsg msg, AlarmItem alarm);
    }
}
