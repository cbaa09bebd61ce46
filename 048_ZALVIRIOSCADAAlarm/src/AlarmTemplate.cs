/*
 * Holds a two-level tree of named alarm templates: AlarmTemplate keeps RuleTemplates by name, and
 * each RuleTemplate keeps alarm rules. Both create their inner collection lazily, with themselves
 * as the owner. Name uniqueness uses a sentinel instance whose Identity is long.MinValue. A node
 * asked with a real parent passes the sentinel up, and the parent, seeing the sentinel, checks its
 * own children. The result is uniqueness among siblings.
 */
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Alarm.Rules;

namespace ZALVIRIO.SCADA.Alarm
{
    public class AlarmTemplate : BaseObjCollection<IBaseObject>
    {
        private ObjectCollection<AlarmTemplate, RuleTemplate> _templates;

        public ObjectCollection<AlarmTemplate, RuleTemplate> Templates
        {
            get
            {
                // The collection is created on first read, so Templates is never null when read.
                return _templates ?? (_templates = new ObjectCollection<AlarmTemplate, RuleTemplate>(this));
            }
            set
            {
                _templates = value;
            }
        }

        public override IBaseObject this[string name] => Templates[name];

        public override List<string> GetKeys()
        {
            return Templates.Keys;
        }

        public override List<IBaseObject> GetValues()
        {
            return Templates.Values.OfType<IBaseObject>().ToList();
        }

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            // The property pattern matches only a non-null parent whose Identity is long.MinValue,
            // which is the sentinel passed from a child.
            if (parent is { Identity: long.MinValue })
            {
                return Templates[name] == null;
            }
            if (parent != null)
            {
                // For example, checking "T1" on an item whose parent is an AlarmTemplate P calls
                // P.IsUniqueName("T1", sentinel). P then looks "T1" up among its own Templates.
                return parent.IsUniqueName(name, new AlarmTemplate { Identity = long.MinValue });
            }
            return true;
        }
    }

    public class RuleTemplate : BaseObjCollection<IAlarmRule>
    {
        public const string TemplateName = "Template";

        [Script("类型", VisibleLevel = VisibleLevel.Public)]
        public AlarmType AlarmType { get; set; }

        private ObjectCollection<RuleTemplate, IAlarmRule> _rulesTemplate;

        public ObjectCollection<RuleTemplate, IAlarmRule> RulesTemplate
        {
            get
            {
                return _rulesTemplate ?? (_rulesTemplate = new ObjectCollection<RuleTemplate, IAlarmRule>(this));
            }
            set
            {
                _rulesTemplate = value;
            }
        }

        internal AlarmType GetAlarmType()
        {
            // The type comes from the first rule only, and an empty template reports Notype.
            if (RulesTemplate.Count <= 0)
            {
                return AlarmType.Notype;
            }
            var rule = RulesTemplate[0];
            if (rule.AlarmRuleType == AlarmRuleType.StringChanged
                 || rule.AlarmRuleType == AlarmRuleType.StringPreset)
            {
                return AlarmType.String;
            }
            else if (rule.AlarmRuleType == AlarmRuleType.AnalogCondition
                || rule.AlarmRuleType == AlarmRuleType.AnalogDeviation
                || rule.AlarmRuleType == AlarmRuleType.AnalogLimit
                || rule.AlarmRuleType == AlarmRuleType.AnalogRate)
            {
                return AlarmType.Analog;
            }
            // Every rule type not listed above counts as Boolean.
            return AlarmType.Boolean;
        }
        public override IAlarmRule this[string name] => RulesTemplate[name];

        public override List<string> GetKeys()
        {
            return RulesTemplate.Keys;
        }

        public override List<IAlarmRule> GetValues()
        {
            return RulesTemplate.Values;
        }

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            if (parent is { Identity: long.MinValue })
            {
                return RulesTemplate[name] == null;
            }
            if (parent != null)
            {
                return parent.IsUniqueName(name, new RuleTemplate { Identity = long.MinValue });
            }
            return true;
        }
        /// <summary>
        /// For example, a parent with full name A and a template named B give "A.B"; without a
        /// parent the result is just B.
        /// </summary>
        public override string FullName => Parent != null ? Parent.FullName + "." + Name : Name;
    }
}
