using System;
using ZALVIRIO.SCADA.Alarm.Interface;

namespace ZALVIRIO.SCADA.Alarm.Rules.RuleItems
{
    /// <summary>
    /// String preset alarm (child of StringPresetRule): alarms while the value equals the preset
    /// text in LimitValue, recovers when it differs.
    /// </summary>
    public class StringCalculatorRuleItem : BaseRuleItem<string>
    {
        public override string ClassType { get; set; } = nameof(StringCalculatorRuleItem);
        private readonly object _checkLock = new object();

        public override void Start()
        {
            Value = Convert.ToString(LimitValue);
        }

        public override void Stop()
        {
        }

        public override bool Check(ValueChangedMsg msg, AlarmItem alarm)
        {
            lock (_checkLock)
            {
                var alarmRecord = GetAlarmRecord(alarm);
                if (Equals(Convert.ToString(msg.Value), Value))
                {
                    if (alarmRecord == null && alarm.ConditionConfig.IsConcludeAlarmExpression())
                        GenerateNewAlarmRecord(msg.Value, alarm.FullName, alarm.Identity, alarm.TagPath);
                    return true;
                }
                if (alarmRecord != null && (alarmRecord.AlarmStatus & AlarmStatus.Recovery) == 0)
                    RecoveryAlarm(alarmRecord, msg.Value);
                return false;
            }
        }

        public override void LimitValueChanged()
        {
            Value = Convert.ToString(LimitValue);
            Recheck();
        }
    }
}
