using System;
using ZALVIRIO.SCADA.Alarm.Interface;

namespace ZALVIRIO.SCADA.Alarm.Rules.RuleItems
{
    /// <summary>
    /// String change alarm (child of StringChangedRule), the string form of
    /// DigitagChangedRuleItem: each change of the text clears the open alarm and raises a new one.
    /// </summary>
    public class StringChangedRuleItem : BaseRuleItem<string>
    {
        public override string ClassType { get; set; } = nameof(StringChangedRuleItem);
        private readonly object _checkLock = new object();

        public override bool Check(ValueChangedMsg msg, AlarmItem alarm)
        {
            lock (_checkLock)
            {
                var curValue = Convert.ToString(msg.Value);
                if (Equals(curValue, Convert.ToString(msg.OldValue)))
                    return false;
                Value = curValue;
                var alarmRecord = GetAlarmRecord(alarm);
                if (alarmRecord != null && (alarmRecord.AlarmStatus & AlarmStatus.Recovery) == 0)
                    RecoveryAlarm(alarmRecord, msg.Value);
                if (alarm.ConditionConfig.IsConcludeAlarmExpression())
                    GenerateNewAlarmRecord(msg.Value, alarm.FullName, alarm.Identity, alarm.TagPath);
                return true;
            }
        }

        public override void LimitValueChanged()
        {
        }

        public override void Start()
        {
        }

        public override void Stop()
        {
        }
    }
}
