/*
 * Digital preset alarm rule that keeps BaseAlarmRule's Start, Stop and Check, so it alarms when
 * any enabled child item's Check passes. It only adds its rule type, the "ClassType" name that
 * RuleJsonConverter matches, and collection access over ChildRules.
 */
using System;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Alarm.Rules.RuleItems;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Alarm.Rules
{
    [Serializable]
    public class DigitalPresetRule : BaseAlarmRule
    {
        [JsonIgnore]
        public override AlarmRuleType AlarmRuleType => AlarmRuleType.DigitalPreset;

        public override string ClassType { get; set; } = "DigitalPresetRule";

        public DigitalPresetRule()
        {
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
        /// A parent whose Identity is long.MinValue is a probe and means the check runs over this
        /// rule's own children. A real parent is asked with a new probe, and no parent accepts the
        /// name.
        /// </summary>
        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            if (parent != null && parent.Identity == long.MinValue)
            {
                return ChildRules[name] == null;
            }
            if (parent != null)
            {
                return parent.IsUniqueName(name, new DigitalPresetRule { Identity = long.MinValue });
            }
            return true;
        }
        #endregion

    }
}
