using Newtonsoft.Json;
using ZALVIRIO.SCADA.Alarm.Rules;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Alarm.Interface
{
    /// <summary>
    /// 当报警阀值变化时的回调事件
    /// </summary>
    /// <param name="sender"></param>
    public delegate void LimitValueChanged(IAlarmRule sender);

    /// <summary>
    /// 报警规则接口
    /// </summary>
    [JsonConverter(typeof(RuleJsonConverter))]
    public interface IAlarmRule : IObjCollection
    {
        /// <summary>
        /// 阀值变化事件
        /// </summary>
        event LimitValueChanged LimitValueChanged;

        /// <summary>
        /// 报警规则类型
        /// </summary>
        [JsonIgnore]
        AlarmRuleType AlarmRuleType { get; }

        /// <summary>
        /// 子规则
        /// </summary>
        ObjectCollection<IAlarmRule, IAlarmRuleItem> ChildRules { get; set; }

        /// <summary>
        /// 规则开始
        /// </summary>
        void Start();

        /// <summary>
        /// 规则停止
        /// </summary>
        void Stop();

        /// <summary>
        /// 检查规则是否违约
        /// </summary>
        /// <param name="msg">行为</param>
        /// <param name="alarm">报警点</param>
        /// <returns>是否违约</returns>
        bool Check(ValueChangedMsg msg, AlarmItem alarm);

        /// <summary>
        /// 父规则变化时通知子规则
        /// </summary>
        void ChildLimitChanged();
    }
}
