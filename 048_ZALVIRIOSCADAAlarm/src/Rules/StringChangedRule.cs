/*
 * String-changed alarm rule that uses BaseAlarmRule's default Start, Stop and Check, so it alarms
 * when any enabled child item's Check passes. It adds its rule type, the "ClassType" name that
 * RuleJsonConverter matches, and collection access over ChildRules.
 */
using System;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Alarm.Rules
{
    [Serializable]
    public class StringChangedRule : BaseAlarmRule
    {

        [JsonIgnore]
        public override AlarmRuleType AlarmRuleType => AlarmRuleType.StringChanged;

        public override string ClassType { get; set; } = "StringChangedRule";

        public StringChangedRule()
        {
            // The default display name is the enum name of AlarmRuleType.
            Name = AlarmRuleType.ToString();
        }


        #region override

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
        /// A parent whose Identity is long.MinValue is a probe and means the name is checked among
        /// this rule's children. A real parent is asked with a new probe, and a null parent accepts
        /// any name.
        /// </summary>
        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            if (parent != null && parent.Identity == long.MinValue)
            {
                return ChildRules[name] == null;
            }
            if (parent != null)
            {
                return parent.IsUniqueName(name, new StringChangedRule { Identity = long.MinValue });
            }
            return true;
        }
        #endregion
    }

}
