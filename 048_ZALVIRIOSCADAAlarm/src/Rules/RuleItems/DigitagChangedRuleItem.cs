/*
 * Raises an alarm on every change of a digital value: Check parses the new and old values as
 * booleans and, when they differ, closes any open record and opens a new one, all under a per-item
 * lock.
 */
using System;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Reference;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.Alarm.Rules.RuleItems
{
    public class DigitagChangedRuleItem : BaseRuleItem<bool>
    {
        public override string ClassType { get; set; } =
                     nameof(DigitagChangedRuleItem);

        /// <summary>
        /// Serialises Check so the recovery and the new alarm for one change finish before the next
        /// change is handled.
        /// </summary>
        private object _checkLock = new object();

        public DigitagChangedRuleItem()
        {

        }

        public override bool Check(ValueChangedMsg msg, AlarmItem alarm)
        {
            lock (_checkLock)
            {
                if (bool.TryParse(Convert.ToString(msg.Value), out bool curValue) &&
                    bool.TryParse(Convert.ToString(msg.OldValue), out bool oldValue))
                {
                    if (curValue != oldValue)
                    {
                        // Recovery runs before the new alarm because both use the same key; values
                        // that do not parse as booleans on either side return false with nothing
                        // done.
                        Value = curValue;
                        //报警恢复
                        RecoveryAlarm(msg.Value, alarm);
                        //产生报警
                        FireAlarm(msg.Value, alarm);
                        return true;
                    }
                }

                return false;
            }
        }

        internal virtual void RecoveryAlarm(object value, AlarmItem alarm)
        {
            var alarmServer = alarm.GetAlarmServer();
            var alarmRecord = GetAlarmRecord(alarm);
            // Records that already carry the Recovery flag are left alone.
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

        #region 方法
        /// <summary>
        /// There is no limit to resolve, so LimitValueChanged, Start and Stop do nothing.
        /// </summary>
        public override void LimitValueChanged()
        {

        }
        public override void Start()
        {
        }

        public override void Stop()
        {
        }
        #endregion 方法
    }
}
