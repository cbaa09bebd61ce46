/*
 * Groups threshold items into one analog limit alarm. Start registers each enabled
 * AnalogCalculatorRuleItem with an AnalogLimitRuleSection, which keeps the thresholds sorted, and
 * Check passes every value change to that section. The items call back into GetMaxLimitValue and
 * GetMinLimitValue to learn the band that keeps their alarm active, widened by DeadBand.
 * UpdataSectionWhenLimitChanged re-sorts an item whose limit moved. Start must run before Check,
 * or the section holds no thresholds.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Alarm.Rules.RuleItems;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.Alarm.Rules
{
	[Serializable]
	public class AnalogLimitRule : BaseAlarmRule
	{
		private AnalogLimitRuleSection _analogLimitRuleSection;
		[JsonIgnore]
		internal AnalogLimitRuleSection AnalogLimitRuleSection
		{
			// Created on first access, so Check and the limit queries get an empty section rather
			// than null before Start.
			get => _analogLimitRuleSection ?? (_analogLimitRuleSection = new AnalogLimitRuleSection());
			set => _analogLimitRuleSection = value;
		}
		[JsonIgnore]
		public override AlarmRuleType AlarmRuleType => AlarmRuleType.AnalogLimit;

		public override string ClassType { get; set; } = "AnalogLimitRule";

		[Script("死区", VisibleLevel = VisibleLevel.Default)]
		public double DeadBand { get; set; }

		[Script("延迟", VisibleLevel = VisibleLevel.Default)]
		public int DelayInterval { get; set; }

		public AnalogLimitRule()
		{
			Name = AlarmRuleType.ToString();
		}

		private bool _isStarted = false;
		public override void Start()
		{
			// Prevents each item from being registered twice; Stop clears the flag.
			if (_isStarted)
				return;

			foreach (var rule in ChildRules)
			{
				var item = rule as AnalogCalculatorRuleItem;
				if (item is null)
					continue;
				if (item.Enable)
				{
					item.Start();
					// Enable is read again because item.Start turns it off when its limit cannot
					// be resolved to a tag or a number, and such an item must stay out of the
					// sorted lists.
					if (item.Enable)
						AnalogLimitRuleSection.RegisterRuleItem(item);
				}
			}
			_isStarted = true;
		}

		public override void Stop()
		{
			if (AnalogLimitRuleSection != null)
			{
				// Dispose empties both sorted lists and the per-alarm active items, so a later
				// Start rebuilds the section from scratch.
				AnalogLimitRuleSection.Dispose();
			}

			foreach (var alarmRuleItem in ChildRules)
			{
				alarmRuleItem.Stop();
			}
			_isStarted = false;
		}

		public override bool Check(ValueChangedMsg msg, AlarmItem alarm)
		{
			return AnalogLimitRuleSection.Check(msg, alarm);
		}

		public void UpdataSectionWhenLimitChanged(AnalogCalculatorRuleItem item)
		{
			AnalogLimitRuleSection?.UpdataWhenLimitChanged(item);
		}

		internal double GetMaxLimitValue(AnalogCalculatorRuleItem item)
		{
			return AnalogLimitRuleSection.GetMaxLimitValue(item, this.DeadBand);
		}

		internal double GetMinLimitValue(AnalogCalculatorRuleItem item)
		{
			return AnalogLimitRuleSection.GetMinLimitValue(item, this.DeadBand);
		}

		#region override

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
			// A parent whose Identity is long.MinValue is the probe rule created below, and it
			// means the name is checked against this rule's own children. A real parent is asked
			// to check its scope with such a probe, and a null parent accepts any name.
			if (parent != null && parent.Identity == long.MinValue)
			{
				return ChildRules[name] == null;
			}
			if (parent != null)
			{
				return parent.IsUniqueName(name, new AnalogLimitRule { Identity = long.MinValue });
			}
			return true;
		}
		#endregion
	}

}
