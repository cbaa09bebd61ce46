/*
 * Defines a deviation alarm rule whose children are DeviationRuleItem objects. Start starts the
 * enabled items, and Check passes each value change to every enabled item. DeadBand and
 * DelayInterval are exposed to scripts but are not read in this class.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Alarm.Rules.RuleItems;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Alarm.Helper;

namespace ZALVIRIO.SCADA.Alarm.Rules
{
    [Serializable]
    public class AnalogDeviationRule : BaseAlarmRule

    {
        [JsonIgnore]
        public override AlarmRuleType AlarmRuleType => AlarmRuleType.AnalogDeviation;
        /// <summary>
        /// 死区
        /// </summary>
        [Script("死区", VisibleLevel = VisibleLevel.Public)]
        public double DeadBand { get; set; }
        /// <summary>
        /// 延时
        /// </summary>
        [Script("延时", VisibleLevel = VisibleLevel.Public)]
        public int DelayInterval { get; set; }
        public override string ClassType { get; set; } = "AnalogDeviationRule";

        public AnalogDeviationRule()
        {
            Name = AlarmRuleType.ToString();
        }

        public override void Start()
        {
            // Only enabled items are started, so disabled ones stay idle until a later Start.
            foreach (var litem in ChildRules)
            {

                var item = litem as DeviationRuleItem;
                if (item.Enable)
                {
                    item.Start();
                }
            }
        }

        public override bool Check(ValueChangedMsg msg, AlarmItem alarm)
        {
            // The result is true when at least one enabled deviation item ran, whatever that item
            // decided. For example, two children with one disabled return true, and all disabled
            // return false.
            bool Ischecked = false;
            foreach (var litem in ChildRules)
            {
                DeviationRuleItem item = litem as DeviationRuleItem;
                // Children that are not DeviationRuleItem, or are disabled, are skipped.
                if (item != null && item.Enable)
                {
                    // The item's own result is not used.
                    item.Check(msg, alarm);
                    Ischecked = true;
                }
            }
            return Ischecked;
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
                return parent.IsUniqueName(name, new AnalogDeviationRule { Identity = Int64.MinValue });
            }
            return true;
        }
    }
}
