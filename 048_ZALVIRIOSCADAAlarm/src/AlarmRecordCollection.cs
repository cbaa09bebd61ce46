/*
 * Tracks alarm records by key in three stores: delayed alarms waiting out their delay, active
 * alarms, and recovered alarms kept for ten minutes. Callers add, update, acknowledge and look up
 * records, while two timers started by Start promote delayed alarms once their delay has passed
 * and mark recovered alarms Remove after ten minutes. Triggering, recovery and acknowledgement
 * raise an Alarm module event that carries a clone of the record, and state changes are queued on
 * AlarmRecordTriggers for publishing. The lock on _obj guards the delayed-to-active move and every
 * access to the recovered list.
 */
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.EventBus;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using ZALVIRIO.SCADA.Alarm.Rules;

namespace ZALVIRIO.SCADA.Alarm
{
    /// <summary>
    /// 报警记录集合
    /// </summary>
    public class AlarmRecordCollection : BaseObject
    {
        /// <summary>
        /// Queue that receives the records whose state this class changes; when it is null, the ?.
        /// calls skip queueing.
        /// </summary>
        private readonly AlarmRecordTriggers _alarmRecordTriggers;

        private Timer _timer;
        private Timer _tempTimer;
        /// <summary>
        /// Re-entry guards for the two timer callbacks: a tick that finds its flag set returns at
        /// once. Both are static, so each flag is shared by every instance of this class.
        /// </summary>
        private static bool _isOnTrick;
        private static bool _isTempOnTrick;

        private readonly object _obj = new object();
        private AlarmItemsObjCollection _alarmCollection;
        private AlarmItemsObjCollection _alarmTempCollection;
        private List<AlarmRecord> _recoveryCollcetion;


        /// <summary>
        /// Created on first access and named after the property, so this getter never returns null.
        /// </summary>
        internal AlarmItemsObjCollection AlarmCollection
        {
            get => _alarmCollection ?? (_alarmCollection = new AlarmItemsObjCollection($"{nameof(AlarmCollection)}", this)); private set => _alarmCollection = value;
        }

        internal AlarmItemsObjCollection AlarmTempCollection {
            get =>
                _alarmTempCollection ?? (_alarmTempCollection = new AlarmItemsObjCollection($"{nameof(AlarmTempCollection)}", this)); private set => _alarmTempCollection = value;
        }

        /// <summary>
        /// Recovered alarms waiting for the ten-minute purge; only read or changed under the _obj
        /// lock.
        /// </summary>
        internal List<AlarmRecord> RecoveryCollection =>
            _recoveryCollcetion ?? (_recoveryCollcetion = new List<AlarmRecord>());

        /// <inheritdoc />
        public override string FullName => "Alarm._" + Name;

        internal bool IsStarted { get; private set; }

        /// <summary>
        /// The manager is stored as Parent, which GetDelayInterval needs in order to find each
        /// alarm's rules.
        /// </summary>
        public AlarmRecordCollection(AlarmManager alarmManager, AlarmRecordTriggers alarmRecordTriggers)
        {
            Name = $"{nameof(AlarmRecordCollection)}";
            Parent = alarmManager;
            _alarmRecordTriggers = alarmRecordTriggers;
        }

        // 延时报警缓冲器
        private void OnTempTrick(object state)
        {
            if (_isTempOnTrick)
            {
                return;
            }
            try
            {
                _isTempOnTrick = true;
                // Due alarms are collected first without the lock; the move into the active store
                // happens below.
                var delAlarms = new Dictionary<string, AlarmRecord>();
                if (AlarmTempCollection != null)
                    foreach (var alarm in AlarmTempCollection.GetCollection())
                    {
                        // Only analog limit and deviation alarms get a configured delay; any other
                        // delayed alarm uses 0 and is promoted on the first tick after its trigger
                        // time. Example: DelayInterval 5 with TriggerTime 10:00:00.0 stays delayed
                        // until a tick sees more than 5 s elapsed, such as 10:00:05.1.
                        int delayInterval = 0;
                        if (alarm.Value.AlarmRuleType == AlarmRuleType.AnalogDeviation || alarm.Value.AlarmRuleType == AlarmRuleType.AnalogLimit)
                        {
                            delayInterval = GetDelayInterval(alarm.Value);
                        }
                        // Elapsed time is compared in seconds and must be strictly greater, so
                        // even a delay of 0 needs some time to have passed.
                        if ((DateTime.Now - alarm.Value.TriggerTime).TotalSeconds > delayInterval)
                            delAlarms.Add(alarm.Key, alarm.Value);
                    }

                foreach (var item in delAlarms)
                {
                    // The alarm is removed from temp and added to active under the lock, so a
                    // recovery update cannot run between the two steps.
                    lock (_obj)
                    {
                        // TryRemove fails if UpdataAlarm has already dropped this alarm from the
                        // delayed store on recovery, so such an alarm is not promoted.
                        if (AlarmTempCollection.TryRemove(item.Key))
                            AddAlarm(item.Key, item.Value);
                    }
                }
            }
            catch (Exception e)
            {
                // A failure mid-loop leaves the remaining due alarms delayed until the next tick
                // re-checks them.
                Logger.WarnException(e);
            }
            finally
            {
                _isTempOnTrick = false;
            }
        }

        /// <summary>
        /// Looks up the alarm item by LinkAlarmPath in the manager's map, takes the first template
        /// rule whose rule type equals the record's, and returns its DelayInterval if it is an
        /// analog limit or deviation rule. Returns 0 when the parent is not an AlarmManager, the
        /// path is not mapped, or no such rule exists.
        /// </summary>
        private int GetDelayInterval(AlarmRecord alarmRecord)
        {
            if (Parent is AlarmManager alarmManager && alarmManager.AlarmFullNameMap.ContainsKey(alarmRecord.LinkAlarmPath))
            {
                AlarmItem item = alarmManager.AlarmFullNameMap[alarmRecord.LinkAlarmPath] as AlarmItem;
                IAlarmRule linkRule = null;
                foreach (IAlarmRule rule in item.TemplateRules)
                {
                    if (rule.AlarmRuleType == alarmRecord.AlarmRuleType)
                    {
                        linkRule = rule;
                        break;
                    }
                }
                if(linkRule is AnalogLimitRule)
                {
                    return (linkRule as AnalogLimitRule).DelayInterval;
                }
                else if (linkRule is AnalogDeviationRule)
                {
                    return (linkRule as AnalogDeviationRule).DelayInterval;
                }
            }
            return 0;
        }

        /// <summary>
        /// Runs every second. Under the lock it removes recovered alarms whose status is above
        /// AutoRecovery and whose RecoveryTime is at least 10 minutes old; one recovered at
        /// 10:00:00 goes on the first tick at or after 10:10:00. Outside the lock each removed
        /// record is set to Remove and queued.
        /// </summary>
        private void OnTrick(object state)
        {
            if (_isOnTrick)
            {
                return;
            }
            try
            {
                _isOnTrick = true;
                var deleteAlarm = new List<AlarmRecord>();
                lock (_obj)
                {
                    // Walks backwards so RemoveAt(i) only shifts entries already visited.
                    for (var i = RecoveryCollection.Count - 1; i >= 0; i--)
                    {
                        var alarm = RecoveryCollection[i];
                        if (alarm.AlarmStatus > AlarmStatus.AutoRecovery)
                            if ((DateTime.Now - alarm.RecoveryTime).TotalMinutes >= 10)
                            {
                                RecoveryCollection.RemoveAt(i);
                                deleteAlarm.Add(alarm);
                            }
                    }
                }

                // Safe to do after releasing the lock, since these records are no longer in the
                // recovered list.
                foreach (var alarm in deleteAlarm)
                {
                    alarm.AlarmStatus = AlarmStatus.Remove;
                    _alarmRecordTriggers?.Add(alarm);
                }
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
            }
            finally
            {
                _isOnTrick = false;
            }
        }
        /// <summary>
        /// With isDelay the record only enters the delayed store, with no event or queueing, and
        /// OnTempTrick later calls back here with isDelay false. Otherwise TryAdd decides: a key
        /// that is already active keeps its existing record, and nothing is raised or queued.
        /// </summary>
        internal void AddAlarm(string key, AlarmRecord alarmRecord, bool isDelay = false)
        {
            if (alarmRecord == null) return;
            if (isDelay) AlarmTempCollection.TryAdd(key, alarmRecord);
            else if (this.AlarmCollection.TryAdd(key, alarmRecord))
            {
                // The event carries a clone, so handlers do not see later changes to the stored
                // record.
                ServerHostManager.GetServerHost().Project.EventManager.EventServer.Trigger(new EventInfo()
                {
                    ModuleName = "Alarm",
                    EventName = "AlarmTriggered"
                }, new AlarmEventArg()
                {
                    FullName = alarmRecord.LinkAlarmPath,
                    TimeStamp = alarmRecord.TimeStamp,
                    AlarmRecord = alarmRecord.Clone() as AlarmRecord,
                });
                _alarmRecordTriggers?.Add(alarmRecord);
            }
        }

        /// <summary>
        /// Acts only on statuses above AutoRecovery. An alarm still in the delayed store is simply
        /// dropped there and never raises AlarmTriggered or AlarmRecovered. An active alarm is
        /// removed, reported as AlarmRecovered, kept for the purge in OnTrick and queued, while a
        /// key in neither store does nothing.
        /// </summary>
        internal void UpdataAlarm(string key, AlarmRecord alarmRecord)
        {
            if (alarmRecord.AlarmStatus <= AlarmStatus.AutoRecovery) return;
            lock (_obj)
            {
                if (AlarmTempCollection.TryRemove(key)) return;
            }
            if (this.AlarmCollection.TryRemove(key))
            {
                if (alarmRecord.AlarmStatus > AlarmStatus.AutoRecovery)
                {
                    ServerHostManager.GetServerHost().Project.EventManager.EventServer.Trigger(new EventInfo()
                    {
                        ModuleName = "Alarm",
                        EventName = "AlarmRecovered",
                    }, new AlarmEventArg()
                    {
                        FullName = alarmRecord.LinkAlarmPath,
                        TimeStamp = alarmRecord.TimeStamp,
                        AlarmRecord = alarmRecord.Clone() as AlarmRecord,
                    });
                    lock (_obj)
                    {
                        // The list keeps the caller's instance, not a clone, so OnTrick later
                        // changes this same object's status to Remove.
                        RecoveryCollection.Add(alarmRecord);
                    }
                }


                _alarmRecordTriggers?.Add(alarmRecord);
            }
        }

        /// <summary>
        /// Signals a replacement on whichever store holds the key, trying the delayed store first.
        /// The event and queueing happen only when the status has at least one AckedMask bit set,
        /// tested bitwise.
        /// </summary>
        internal void AckedAlarm(AlarmRecord alarmRecord, string alarmRecordKey)
        {
            if (!AlarmTempCollection.NotifyItemReplaced(alarmRecordKey))
            {
                this.AlarmCollection.NotifyItemReplaced(alarmRecordKey); 
            }
            
            if ((alarmRecord.AlarmStatus & AlarmStatus.AckedMask) > 0)
            {
                ServerHostManager.GetServerHost().Project.EventManager.EventServer.Trigger(new EventInfo()
                {
                    ModuleName = "Alarm",
                    EventName = "AlarmAcked"
                }, new AlarmEventArg()
                {
                    FullName = alarmRecord.LinkAlarmPath,
                    TimeStamp = alarmRecord.TimeStamp,
                    AlarmRecord = alarmRecord.Clone() as AlarmRecord,
                });
                _alarmRecordTriggers?.Add(alarmRecord);
            }
        }

        /// <summary>
        /// Same replacement notice as AckedAlarm, but it always queues the record and raises no
        /// event.
        /// </summary>
        internal void NotifyAlarmChanged(string key, AlarmRecord alarmRecord)
        {
            if (!AlarmTempCollection.NotifyItemReplaced(key))
            {
                this.AlarmCollection.NotifyItemReplaced(key); 
            }
            _alarmRecordTriggers?.Add(alarmRecord);
        }



        /// <summary>
        /// Returns the first record whose properties match every name/value pair, searching delayed
        /// alarms before active ones. An empty filter returns null with key "", but a filter that
        /// matches nothing yields the default pair: a null record and a null key.
        /// </summary>
        internal AlarmRecord GetAlarmRecord(Dictionary<string, object> keyValues, out string key)
        {
            key = "";
            if (keyValues.Count <= 0) return null;
            var alarmRecordKeyPair = GetAlarmRecordKeyPair(AlarmTempCollection.GetCollection(), keyValues);
            if (Equals(alarmRecordKeyPair, default(KeyValuePair<string, AlarmRecord>)))
                alarmRecordKeyPair = GetAlarmRecordKeyPair(this.AlarmCollection.GetCollection(), keyValues);

            key = alarmRecordKeyPair.Key;
            return alarmRecordKeyPair.Value;
        }

        /// <summary>
        /// A record matches only if every pair matches. The first match in the dictionary's
        /// enumeration order is returned, and that order is not defined. A name GetPropertyValue
        /// does not know, or a null property value, rules the record out.
        /// </summary>
        private KeyValuePair<string, AlarmRecord> GetAlarmRecordKeyPair(ConcurrentDictionary<string, AlarmRecord> alarmRecords, Dictionary<string, object> keyValues)
        {
            foreach (var alarmRecordKeyPair in alarmRecords)
            {
                var isFind = true;
                foreach (var key in keyValues)
                {
                    var record = alarmRecordKeyPair.Value;
                    var value = record.GetPropertyValue(key.Key);
                    if (value == null)
                    {
                        isFind = false;
                        break;
                    }

                    // 时间按秒比较
                    if (value is DateTime dtValue1)
                    {
                        // If the filter value does not parse as a date, control falls through to
                        // the Equals test below, which a string never passes against a DateTime.
                        if (DateTime.TryParse(key.Value.ToString(), out var dtValue2))
                        {
                            // The format uses a 24-hour "HH", so 01:00:00 and 13:00:00 on the
                            // same day differ. Fractions of a second are ignored.
                            if (!Equals(dtValue1.ToString("yyyy-MM-dd : HH:mm:ss"),
                                dtValue2.ToString("yyyy-MM-dd : HH:mm:ss")))
                            {
                                isFind = false;
                                break;
                            }

                            continue;
                        }
                    }

                    // An enum property against a non-enum filter is compared by integer value as
                    // text, so 2 or "2" matches a member whose value is 2, while the member's name
                    // as a string does not.
                    if (value is Enum enValue && !(key.Value is Enum))
                    {
                        if (!Equals(((int) value).ToString(), key.Value.ToString()))
                        {
                            isFind = false;
                            break;
                        }
                            
                        continue;
                    }

                    // Object.Equals is type-sensitive: AlarmID is a long, so a filter value of int
                    // 5 does not match AlarmID 5, while 5L does.
                    if (!Equals(key.Value, value))
                    {
                        isFind = false;
                        break;
                    }
                }

                //如果找到 返回记录 
                if (isFind) return alarmRecordKeyPair;
            }

            return default(KeyValuePair<string, AlarmRecord>);
        }

        /// <summary>
        /// Falls back to the active store when the delayed lookup yields null; the recovered list
        /// is not searched.
        /// </summary>
        internal AlarmRecord GetAlarmRecord(string key)
        {
            AlarmRecord alarm = AlarmTempCollection[key];
            if (alarm == null) alarm = this.AlarmCollection[key];

            return alarm;
        }

        /// <summary>
        /// Does nothing while already started. OnTrick first fires after 1 s and then every 1000
        /// ms; OnTempTrick first fires after 100 ms and then every 100 ms.
        /// </summary>
        public void Start()
        {
            if (IsStarted) return;
            IsStarted = true;
            _timer =  new Timer(OnTrick, this, 1000, 1000);
            _tempTimer = new Timer(OnTempTrick, this, 100, 100);
            
        }

        /// <summary>
        /// IsStarted is cleared first, so a later Start creates new timers; an exception from
        /// Dispose is logged, not rethrown.
        /// </summary>
        public void Stop()
        {
            try
            {
                IsStarted = false;
                Dispose();
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
                IsStarted = false;
            } 
        }

        public override void Dispose()
        {
            base.Dispose();
            // Change(-1, -1) (Timeout.Infinite) halts further callbacks before each timer is
            // disposed.
            _timer.Change(-1, -1);
            _timer.Dispose();
            _timer = null;
            _tempTimer.Change(-1, -1);
            _tempTimer.Dispose();
            _tempTimer = null;
            // The getters create these collections on demand, so both Stop calls always run.
            AlarmCollection?.Stop();
            AlarmTempCollection?.Stop();
            lock (_obj)
            {
                // Recovered alarms still waiting out their ten minutes are dropped without being
                // marked Remove or queued.
                RecoveryCollection?.Clear();
            }
        }
    }
}
