/*
 * Shared base for alarm rules. It holds the child rule items in a lazily created ObjectCollection
 * owned by this rule, starts and stops them, and by default reports an alarm when any enabled
 * child's Check passes. Children report limit changes through ChildLimitChanged, which raises
 * LimitValueChanged with this rule as the argument. Subclasses supply AlarmRuleType, ClassType and
 * the collection overrides.
 */
using System;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.Alarm.Rules
{
    /// <summary>
    /// 基础的报警规则类
    /// </summary>
    [Serializable]
    public abstract class BaseAlarmRule : BaseObjCollection<IAlarmRuleItem>, IAlarmRule
    {
        private ObjectCollection<IAlarmRule, IAlarmRuleItem> _ChildRules;
        [JsonIgnore]
        public abstract AlarmRuleType AlarmRuleType { get; }

        public ObjectCollection<IAlarmRule, IAlarmRuleItem> ChildRules
        {
            // Created on first read with this rule as its owner, so iteration never meets null.
            get { return _ChildRules ?? (_ChildRules = new ObjectCollection<IAlarmRule, IAlarmRuleItem>(this)); }
            set { _ChildRules = value; }
        }

        public virtual void Start()
        {
            foreach (var alarmRuleItem in ChildRules)
            {
                if (alarmRuleItem.Enable)
                    alarmRuleItem.Start();
            }
        }

        public virtual void Stop()
        {
            foreach (var alarmRuleItem in ChildRules)
            {
                alarmRuleItem.Stop();
            }
        }

        /// <summary>
        /// This overload ignores both arguments and always returns true.
        /// </summary>
        public virtual bool Check(object value, AlarmItem alarm)
        {
            return true;
        }

        public virtual bool Check(ValueChangedMsg msg, AlarmItem alarm)
        {
            var isAlarm = false;
            // Every enabled child is evaluated without an early exit, so each one can update its
            // own alarm record.
            foreach (var rule in ChildRules)
            {
                if (rule.Enable && rule.Check(msg, alarm))
                {
                    isAlarm = true;
                }
            }
            return isAlarm;
        }

        public event LimitValueChanged LimitValueChanged;

        public void ChildLimitChanged()
        {
            LimitValueChanged?.Invoke(this);
        }

        /// <summary>
        /// Returns null here, and subclasses can override it.
        /// </summary>
        public virtual IAlarmRule CloneRule()
        {
            return null;
        }
    }
}
