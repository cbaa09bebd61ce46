/*
 * Rate-of-change alarm rule: a container whose Check reports an alarm when any enabled child rule
 * item's Check passes. The child items hold the rate logic. The indexer, the key and value lists
 * and the name check all work on ChildRules. The "ClassType" value lets RuleJsonConverter recreate
 * this type.
 */
using System;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Alarm.Rules
{
    /// <summary>
    /// 模拟量变化率报警规则
    /// </summary>
    [Serializable]
    public class AnalogRateRule : BaseAlarmRule
    {
        [JsonIgnore]
        public override AlarmRuleType AlarmRuleType => AlarmRuleType.AnalogRate;

        public override string ClassType { get; set; } = "AnalogRateRule";

        public AnalogRateRule()
        {
            // The default display name is the enum name of AlarmRuleType.
            Name = AlarmRuleType.ToString();
        }

        /// <summary>
        /// Like the base Check, disabled child items are skipped. Every enabled item is evaluated
        /// without stopping early, so each one can update its own record.
        /// </summary>
        public override bool Check(ValueChangedMsg msg, AlarmItem alarm)
        {
            var isAlarm=false;
            foreach (var rule in ChildRules)
            {
                if (rule.Enable && rule.Check(msg, alarm))
                {
                    isAlarm = true;                  
                }
            }
            return isAlarm;
        }

        public override IAlarmRuleItem this[string name] => ChildRules[name];

        public override System.Collections.Generic.List<string> GetKeys()
        {
            return ChildRules.Keys;
        }

        public override System.Collections.Generic.List<IAlarmRuleItem> GetValues()
        {
            return ChildRules.Values;
        }

        /// <summary>
        /// A parent whose Identity is long.MinValue is a probe and means uniqueness is checked
        /// among this rule's children. A real parent is asked with a fresh probe to check its own
        /// scope, and a null parent accepts any name.
        /// </summary>
        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            if (parent != null && parent.Identity == long.MinValue)
            {
                return ChildRules[name] == null;
            }
            if (parent != null)
            {
                return parent.IsUniqueName(name, new AnalogRateRule { Identity = long.MinValue });
            }
            return true;
        }
    }

}
