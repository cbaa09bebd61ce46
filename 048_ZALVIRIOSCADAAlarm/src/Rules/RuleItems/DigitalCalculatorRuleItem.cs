/*
 * Alarms while a digital value equals a target state fixed by the item's name: Start sets the
 * target Value to true only for the name "On". Check runs under a lock; each change first recovers
 * any open record, and a new alarm is raised only when the new value matches the target.
 */
using System;
using Newtonsoft.Json;
using System.Xml.Serialization;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Reference;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.Alarm.Rules.RuleItems
{
    public class DigitalCalculatorRuleItem : BaseRuleItem<bool>
    {
        public override string ClassType { get; set; } =
                     nameof(DigitalCalculatorRuleItem);
        private object _checkLock = new object();

        #region 方法
        public override void Start()
        {
            // The comparison is exact and case-sensitive, so "on" or "ON" gives a target of false.
            Value = (Name == "On");
        }

        public override void Stop()
        {
        }

        private void TagValueChanged(object sender, TagChangedEventArgs e)
        {
        }
        #endregion 方法

        internal virtual void RecoveryAlarm(object value, AlarmItem alarm)
        {
            var alarmRecord = GetAlarmRecord(alarm);
            // Records that already carry the Recovery flag are not recovered again.
            if (alarmRecord != null && (alarmRecord.AlarmStatus & AlarmStatus.Recovery) == 0)
            {
                RecoveryAlarm(alarmRecord, value);
            }
        }
        internal virtual void FireAlarm(object value, AlarmItem alarm)
        {
            if (!alarm.ConditionConfig.IsConcludeAlarmExpression())
                return;

            GenerateNewAlarmRecord(value, alarm.FullName, alarm.Identity, alarm.TagPath);
        }
        public override bool Check(ValueChangedMsg msg, AlarmItem alarm)
        {
            lock (_checkLock)
            {
                // This compares the boxed values by value, so an equal repeated value is skipped.
                if (Equals(msg.OldValue, msg.Value))
                    return true;

                if (bool.TryParse(Convert.ToString(msg.Value), out bool result))
                {
                    // Reads as (Value == result) == true. With target true, a change to true
                    // recovers and then fires, returning true; a change to false only recovers and
                    // returns false. Unparsable values return false.
                    if (Value == result == true)
                    {
                        //报警恢复
                        RecoveryAlarm(msg.Value, alarm);
                        //产生报警
                        FireAlarm(msg.Value, alarm);
                        return true;
                    }
                    else
                    {
                        //报警恢复
                        RecoveryAlarm(msg.Value, alarm);
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// The target comes from the name, not from LimitValue, so limit edits have no effect.
        /// </summary>
        public override void LimitValueChanged()
        {
        }
    }
}
