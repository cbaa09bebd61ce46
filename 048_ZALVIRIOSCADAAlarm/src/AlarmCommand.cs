using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common.Attributes;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Alarm
{
    /// <summary>
    /// The alarm module's command object ("AlarmCommand" in the project): rules and drivers raise
    /// and recover alarm records through it, clients subscribe and pull the records, and
    /// operators acknowledge them.
    /// </summary>
    public class AlarmCommand : BaseObject, IBaseCommand
    {
        private readonly AlarmServer _alarmServer;

        public AlarmCommand(AlarmServer alarmServer, string name)
        {
            Parent = alarmServer;
            _alarmServer = alarmServer;
            Name = name;
        }

        private AlarmRecordCollection Records => _alarmServer.AlarmManager.AlarmRecordCollection;

        /// <summary>
        /// Adds a record under its key, into the delay buffer when isDelay is set, and returns the
        /// record held under that key (an earlier one when the key was already active).
        /// </summary>
        internal AlarmRecord AddAlarm(string key, AlarmRecord alarmRecord, bool isDelay = false)
        {
            Records.AddAlarm(key, alarmRecord, isDelay);
            return Records.GetAlarmRecord(key) ?? alarmRecord;
        }

        /// <summary>
        /// Raises an alarm from its record properties by name (LinkAlarmPath, AlarmType,
        /// AlarmLevel, AlarmValue, LimitValue, AlarmSource, AlarmContent ...), as the drivers do.
        /// A property that does not convert is skipped. False without a LinkAlarmPath.
        /// </summary>
        [API]
        public bool AddAlarm(Dictionary<string, object> keyValues)
        {
            if (keyValues == null)
                return false;
            var alarmRecord = new AlarmRecord { AlarmStatus = AlarmStatus.Alarm, TriggerTime = DateTime.Now };
            foreach (var kv in keyValues)
            {
                if (kv.Value != null && !alarmRecord.SetPropertyValue(kv.Key, kv.Value))
                    Logger.Warn($"#Alarm# AddAlarm property {kv.Key} = {kv.Value} not set");
            }
            if (string.IsNullOrEmpty(alarmRecord.LinkAlarmPath))
                return false;
            alarmRecord.AlarmStatus = AlarmStatus.Alarm;
            var key = Helper.AlarmHelper.GetDefaultKey(alarmRecord.LinkAlarmPath, alarmRecord.AlarmRuleType.ToString(), alarmRecord.AlarmType);
            AddAlarm(key, alarmRecord);
            return true;
        }

        /// <summary>
        /// Recovers the first active or delayed record whose properties match every given
        /// name/value pair, with the given recovery value. False when none matches.
        /// </summary>
        [API]
        public bool RecoveryAlarm(Dictionary<string, object> keyValues, object value)
        {
            if (keyValues == null)
                return false;
            var alarmRecord = Records.GetAlarmRecord(keyValues, out var key);
            if (alarmRecord == null)
                return false;
            RecoveryAlarm(key, alarmRecord, value);
            return true;
        }

        /// <summary>
        /// Marks the record recovered (status flag, value, time) and moves it out of the active
        /// list, which raises AlarmRecovered.
        /// </summary>
        internal void RecoveryAlarm(string key, AlarmRecord alarmRecord, object value)
        {
            if (alarmRecord == null)
                return;
            alarmRecord.AlarmStatus |= AlarmStatus.Recovery;
            alarmRecord.RecoveryValue = value;
            alarmRecord.RecoveryTime = DateTime.Now;
            Records.UpdataAlarm(key, alarmRecord);
        }

        /// <summary>
        /// Acknowledges the first record matching every given name/value pair: sets the acked
        /// flag, time, user and reason, which raises AlarmAcked. False when none matches.
        /// </summary>
        [API]
        public bool AckAlarm(Dictionary<string, object> keyValues, string ackSource, string ackReason)
        {
            if (keyValues == null)
                return false;
            var alarmRecord = Records.GetAlarmRecord(keyValues, out var key);
            if (alarmRecord == null)
                return false;
            alarmRecord.AlarmStatus |= AlarmStatus.Acked;
            alarmRecord.AckedTime = DateTime.Now;
            alarmRecord.AckSource = ackSource;
            alarmRecord.AckReason = ackReason;
            Records.AckedAlarm(alarmRecord, key);
            return true;
        }

        /// <summary>
        /// Subscribes a client to the alarm records; it first receives the active alarms. -1 on
        /// failure.
        /// </summary>
        [API]
        public long SubscribeAlarm()
        {
            return _alarmServer.AlarmManager.AlarmSubscribeManager.Subscribe();
        }

        [API]
        public bool UnsubscribeAlarm(long subscribeId)
        {
            return _alarmServer.AlarmManager.AlarmSubscribeManager.RemoveSubscribe(subscribeId);
        }

        /// <summary>
        /// Pulls up to 500 queued records of the subscription; null when the subscription does
        /// not exist (never made, removed, or dropped after 10 minutes without a pull).
        /// </summary>
        [API]
        public List<AlarmRecord> GetAllAlarmRecords(long subscribeId)
        {
            var subscribeManager = _alarmServer.AlarmManager.AlarmSubscribeManager;
            if (!subscribeManager.SubIDIsValid(subscribeId))
                return null;
            return subscribeManager.GetAlarms(subscribeId);
        }

        /// <summary>
        /// The number of active alarms.
        /// </summary>
        [API]
        public int GetAlarmCount()
        {
            return Records.AlarmCollection.GetCollection().Count;
        }
    }
}
