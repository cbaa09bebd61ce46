/*
 * Defines an analog condition alarm rule as a named container of child rule items that exposes
 * them by name. It uses the same sentinel-based sibling name check as the templates.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Alarm.Rules.RuleItems;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Common.Collection;

namespace ZALVIRIO.SCADA.Alarm.Rules
{
    [Serializable]
    public class AnalogConditionRule : BaseAlarmRule

    {
        [JsonIgnore]
        public override AlarmRuleType AlarmRuleType => AlarmRuleType.AnalogCondition;

        public override string ClassType { get; set; } = "AnalogConditionRule";

        public AnalogConditionRule()
        {
            // The default name is the enum name of the rule type, "AnalogCondition".
            Name = AlarmRuleType.ToString();
        }
        public override IAlarmRuleItem this[string name] => ChildRules[name];

        public override List<string> GetKeys()
        {
            return ChildRules.Keys;
        }

        public override List<IAlarmRuleItem> GetValues()
        {
            return ChildRules.Values;
        }

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            // The sentinel parent makes this check run against this rule's own children.
            if (parent is { Identity: Int64.MinValue })
            {
                return ChildRules[name] == null;
            }
            if (parent != null)
            {
                return parent.IsUniqueName(name, new AnalogConditionRule { Identity = Int64.MinValue });
            }
            return true;
        }
    }
}
