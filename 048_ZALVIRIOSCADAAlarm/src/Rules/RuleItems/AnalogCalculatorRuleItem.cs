/*
 * One analog threshold item. Start resolves LimitValue either to a linked real tag, whose later
 * changes update Value and call Recheck, or to a parsed number, and it disables the item when
 * neither works. Check converts the incoming value to double. Under an AnalogLimitRule it raises
 * or recovers the alarm record using the band the parent computes from neighbouring thresholds and
 * the dead band; otherwise it compares the value directly against Value by CalculationType. Stop
 * and LimitValueChanged unhook the tag handler before any relink.
 */
using System;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Alarm.Helper;

namespace ZALVIRIO.SCADA.Alarm.Rules.RuleItems
{
	/// <summary>
	/// 没有死区限制的限值
	/// </summary>
	public class AnalogCalculatorRuleItem : BaseRuleItem<double>
	{
		public override string ClassType { get; set; } = "AnalogCalculatorRuleItem";
		[Script("触发", VisibleLevel = VisibleLevel.Default)]
		public CalculationType CalculationType { get; set; }

		/// <summary>
		/// Tolerance that CloseTo uses for the Equal comparison.
		/// </summary>
		private const double Precision = 0.0000001;

		public AnalogCalculatorRuleItem()
		{
		}

		private bool _isStarted = false;
		public override void Start()
		{
			try
			{
				if (!Enable)
					return;
				// A limit string that begins with "IO" or "Tag", in any letter case, is treated as
				// a tag reference; any other string must parse as a number.
				var limitStr = Convert.ToString(LimitValue);
				if (limitStr.StartsWith("IO", StringComparison.OrdinalIgnoreCase)
					|| limitStr.StartsWith("Tag", StringComparison.OrdinalIgnoreCase))
				{
					LinkTag = AlarmHelper.GetTag(limitStr);
					if (LinkTag != null && LinkTag is IRealTag)
					{
						Value = Convert.ToDouble(LinkTag.Value);
						LinkTag.ValueChanged += TagValueChanged;
					}
					else
					{
						// Turning Enable off here makes AnalogLimitRule.Start skip registering
						// this item.
						Enable = false;
						Logger.Warn($"tag {limitStr} is not exist");
					}
				}
				else
				{
					if (double.TryParse(limitStr, out double convertValue))
						Value = convertValue;
					else
					{
						Enable = false;
						Logger.Warn($"{Name} converter limit value error");
					}
				}

			}
			catch (Exception e)
			{
				Logger.WarnException(e);
			}
		}
		private void TagValueChanged(object sender, TagChangedEventArgs e)
		{
			// A change of quality alone keeps the current limit; only a new value that parses
			// updates it.
			if (e.EventType == ValueChangedType.OnlyQualityChanged)
				return;

			if (double.TryParse(e.Value.ToString(), out double convertValue))
			{
				Value = convertValue;
				Recheck();
			}
		}

		public override void Stop()
		{
			if (LinkTag != null)
			{
				LinkTag.ValueChanged -= TagValueChanged;
				LinkTag = null;
			}
		}

		/// <summary>
		/// Any exception from the record lookup or the comparison is logged and treated as no
		/// alarm.
		/// </summary>
		public override bool Check(ValueChangedMsg msg, AlarmItem alarm)
		{
			try
			{
				var alarmRecord = GetAlarmRecord(alarm);
				return CalculatorValue(msg.Value, alarmRecord, alarm);
			}
			catch (Exception e)
			{
				Logger.WarnException(e);
				return false;
			}
		}

		private bool CalculatorValue(object value, AlarmRecord alarmRecord, AlarmItem alarm)
		{
			try
			{
				var temValue = Convert.ToDouble(value);
				if (Parent is AnalogLimitRule limitRule)
				{
					return CheckLimitAlarm(temValue, alarmRecord, limitRule, alarm, value);
				}

				return CheckConditionAlarm(temValue, alarmRecord, alarm, value);
			}
			catch (Exception e)
			{
				Logger.WarnException(e);
				return false;
			}
		}

		/// <summary>
		/// With no open record, a Morethan or Lessthan item does not raise while the value sits
		/// exactly on the band edge the parent computes. The condition config's alarm expression
		/// must also pass, and the new record is delayed when the parent's DelayInterval is above
		/// zero. With an open record the alarm recovers once the value leaves the band: inclusive
		/// types recover only strictly outside it, strict types already on the edge. For example, a
		/// "more" item at 80, with the next limit at 90 and a dead band of 2, holds for 78 &lt;
		/// value &lt; 90.
		/// </summary>
		private bool CheckLimitAlarm(double value, AlarmRecord alarmRecord, AnalogLimitRule limitRule, AlarmItem alarm, object oValue)
		{
			if (alarmRecord == null)
			{
				if (CalculationType == CalculationType.Morethan)
				{
					var minLimit = limitRule.GetMinLimitValue(this);
					if (value == minLimit)
						return false;
				}
				else if (CalculationType == CalculationType.Lessthan)
				{
					var maxLimit = limitRule.GetMaxLimitValue(this);
					if (value == maxLimit)
						return false;
				}

				// 可生成报警
				if (!alarm.ConditionConfig.IsConcludeAlarmExpression()) return false;
				alarmRecord = GenerateNewAlarmRecord(oValue, alarm.FullName, alarm.Identity, alarm.TagPath,
					limitRule.DelayInterval > 0);

				return true;

			}

			var maxLimitV = limitRule.GetMaxLimitValue(this);
			var minLimitV = limitRule.GetMinLimitValue(this);
			if (CalculationType == CalculationType.MoreOrEqual || CalculationType == CalculationType.LessOrEqual)
			{
				if (value > maxLimitV || value < minLimitV)
				{
					RecoveryAlarm(alarmRecord, oValue);
					return false;
				}
			}
			else
			{
				if (value >= maxLimitV || value <= minLimitV)
				{
					RecoveryAlarm(alarmRecord, oValue);
					return false;
				}
			}

			return true;
		}

		private bool CheckConditionAlarm(double value, AlarmRecord alarmRecord, AlarmItem alarm, object oValue)
		{
			switch (CalculationType)
			{
				// Equal raises a record when the value is within Precision of Value. An open
				// record recovers once the value moves away, unless it already carries the
				// Recovery status. With an open record this case returns false.
				case CalculationType.Equal:
					if (alarmRecord == null)
					{
						if (CloseTo(value, Value))
						{
							if (!alarm.ConditionConfig.IsConcludeAlarmExpression()) return false;
							alarmRecord = GenerateNewAlarmRecord(oValue, alarm.FullName, alarm.Identity, alarm.TagPath);
							return true;
						}

						return false;
					}
					if (!CloseTo(value, Value))
					{
						if ((alarmRecord.AlarmStatus & AlarmStatus.Recovery) == 0)
							RecoveryAlarm(alarmRecord, oValue);
					}
					break;
				// These comparisons only report whether the condition holds; they neither create
				// nor recover a record.
				case CalculationType.MoreOrEqual:
					return value >= Value;
				case CalculationType.LessOrEqual:
					return value <= Value;
				case CalculationType.Morethan:
					return value > Value;
				case CalculationType.Lessthan:
					return value < Value;
				case CalculationType.Between:
					return false;
				default:
					return false;
			}

			return false;
		}

		/// <summary>
		/// For example, 1.00000005 and 1.0 differ by 5e-8, which is below Precision, so they count
		/// as equal.
		/// </summary>
		public static bool CloseTo(double value1, double value2)
		{
			return Math.Abs(value1 - value2) < Precision;
		}

		/// <summary>
		/// Acts only when AlarmHelper.IsRunner is true. It drops any tag link first so that
		/// UpdataValue can relink without subscribing twice.
		/// </summary>
		public override void LimitValueChanged()
		{
			try
			{
				if (!AlarmHelper.IsRunner())
					return;
				if (LinkTag != null)
				{
					LinkTag.ValueChanged -= TagValueChanged;
					LinkTag = null;
				}

				UpdataValue();
			}
			catch (Exception e)
			{
				Logger.WarnException(e);
			}
		}

		/// <summary>
		/// Unlike Start, this looks the limit up as a tag first, without checking a prefix; a limit
		/// that is not a tag must parse as a number. In both cases Value is refreshed and Recheck
		/// runs. A tag that is not an IRealTag is left unlinked and Value is not changed.
		/// </summary>
		private void UpdataValue()
		{
			var tag = AlarmHelper.GetTag(LimitValue.ToString());
			if (tag is null)
			{
				if (double.TryParse(LimitValue.ToString(), out double convertValue))
				{
					Value = convertValue;
					Recheck();
				}
			}
			else
			{
				if (tag is IRealTag)
				{
					LinkTag = tag;
					LinkTag.ValueChanged += TagValueChanged;
					Value = (double)tag.Value;
					Recheck();
				}
			}
		}

	}
}
