/*
 * Holds one client's queue of pending alarm records. The subscribe manager pushes new records in
 * through Add, and the client drains them in batches of at most 500 through GetAlarmRecords. A
 * timer checks every minute and asks the parent to drop the subscription once ten minutes pass
 * without a pull. The single-record Add caps the queue at 100000 by discarding the oldest record.
 * Dispose stops the timer and detaches the parent so no later tick can remove anything.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Alarm
{
    public class AlarmSubCollection : BaseItemsObjCollection
    {
        /// <summary>
        /// The queue keeps arrival order, with the oldest record at index 0.
        /// </summary>
        private List<AlarmRecord> _alarms = new List<AlarmRecord>();
        private AlarmSubscribeManager _parent;
        private Timer _timer;
        /// <summary>
        /// This is reset by Start and by every pull, and the timer compares the current time
        /// against it.
        /// </summary>
        private DateTime _lastPullTime;


        public long ID { get; set; }

        public List<AlarmRecord> Alarms
        {
            get
            {
                return _alarms;
            }

            set
            {
                _alarms = value;
            }
        }

        internal bool IsStarted { get; private set; }
        /// <summary>
        /// The parameterless constructor starts no timer and leaves _parent unset.
        /// </summary>
        public AlarmSubCollection() { }
        public AlarmSubCollection(long id, AlarmSubscribeManager parent)
        {
            _alarms = new List<AlarmRecord>();
            ID = id;
            // The name is "m" followed by the ID, so ID 7 gives "m7".
            Name = string.Format("m{0}", id);
            Parent = _parent = parent;
            Start();
        }

        /// <summary>
        /// 启动拉取超时检查
        /// </summary>
        internal void Start()
        {
            try
            {
                if (IsStarted)
                {
                    return;
                }
                _lastPullTime = DateTime.Now;
                // The first tick comes after one second, then one every sixty seconds. The state
                // argument is not read by OnTrick.
                _timer = new Timer(OnTrick, this, 1000, 60 * 1000);
                IsStarted = true;
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
                IsStarted = false;
            }
        }

        private void OnTrick(object state)
        {
            // Ticks are a minute apart, so removal happens between ten and eleven minutes after
            // the last pull. For example, a pull at minute 0 that is still unrenewed at the tick
            // at minute 10.5 triggers removal.
            if ((DateTime.Now - _lastPullTime).TotalMinutes >= 10)
            {
                // RemoveSubscribe calls Stop on this collection, which disposes this timer.
                _parent?.RemoveSubscribe(ID);
            }
        }

        internal void Add(AlarmRecord alarmRecord)
        {
            _alarms?.Add(alarmRecord);
            NotifyItemAdded(alarmRecord);
            // The cap is checked after each single add and removes one oldest record, so the queue
            // stays at 100000 once full. The bulk overload below applies no cap.
            if (_alarms.Count > 100000)
            {
                Logger.Warn(string.Format("#Alarm# Alarm sub id {0} collection has more than 100000", ID));
                AlarmRecord val = _alarms[0];
                _alarms.RemoveAt(0);
                NotifyItemRemoved(val);
            }
        }
        internal void Add(IEnumerable<AlarmRecord> alarmRecords)
        {
            _alarms?.AddRange(alarmRecords);
            foreach (var m in alarmRecords)
            {
                NotifyItemAdded(m);
            }
        }

        internal List<AlarmRecord> GetAlarmRecords()
        {
            List<AlarmRecord> alarms = new List<AlarmRecord>();
            // Each pull takes at most 500 records from the front. For example, 1200 queued records
            // come back as 500, 500 and then 200 over three pulls.
            if (_alarms.Count <= 500)
            {
                alarms.AddRange(_alarms);
                _alarms.Clear();
                // A full drain raises one cleared notification, while a partial drain raises one
                // removal per record taken.
                NotifyItemCleared();
            }
            else
            {
                alarms = _alarms.GetRange(0, 500);
                _alarms.RemoveRange(0, 500);
                foreach (var recode in alarms)
                {
                    NotifyItemRemoved(recode);
                }
            }
            // Any pull, even an empty one, resets the idle clock.
            _lastPullTime = DateTime.Now;
            return alarms;
        }

        internal void Stop()
        {
            try
            {
                if (!IsStarted)
                {
                    return;
                }
                Dispose();
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
                IsStarted = false;
            }
        }

        public void Dispose()
        {
            _alarms?.Clear();
            // The timer is disabled before it is disposed, so no further ticks fire.
            _timer?.Change(Timeout.Infinite, Timeout.Infinite);
            _timer?.Dispose();
            _timer = null;
            _parent = null;
        }

        #region 增，删，查，改
        /// <summary>
        /// Unlike the internal Add, these overrides raise no notifications and apply no size cap.
        /// </summary>
        public override void Add(object item)
        {

            var alarmRecord = Cast<AlarmRecord>(item);
            if (alarmRecord != null)
            {
                _alarms.Add(alarmRecord);
            }
        }
       
        public override void Clear()
        {
            _alarms.Clear();
        }

        public override void Remove(object item)
        {
            var alarmRecord = Cast<AlarmRecord>(item);
            if (alarmRecord != null)
            {
                // Records match on the composite key, and only the first match is removed.
                var defaultKey = GetDefaultKey(alarmRecord);
                int ix = 0;
                for (; ix < _alarms.Count; ix++)
                {
                    if (GetDefaultKey(_alarms[ix]) == defaultKey)
                    {
                        break;
                    }
                }

                if (ix < _alarms.Count)
                {
                    _alarms.RemoveAt(ix);
                }
            }
        }
        /// <summary>
        /// Puts the record in the place of the queued one with the same path, rule type and alarm
        /// type; one that is not queued is added at the end.
        /// </summary>
        public override void Replace(object item)
        {
            var alarmRecord = Cast<AlarmRecord>(item);
            if (alarmRecord == null)
                return;
            var defaultKey = GetDefaultKey(alarmRecord);
            var ix = _alarms.FindIndex(a => GetDefaultKey(a) == defaultKey);
            if (ix < 0)
                _alarms.Add(alarmRecord);
            else
                _alarms[ix] = alarmRecord;
            NotifyItemReplaced(alarmRecord);
        }

        /// <summary>
        /// Json静态类型识别转换
        /// </summary>
        private T Cast<T>(object item) where T : class
        {
            // A JObject is converted with Newtonsoft's ToObject. Any item that is neither a
            // JObject nor a T yields null, and callers then ignore it.
            if (item is JObject)
                return ((JObject)item).ToObject<T>();
            if (item is T tt)
                return tt;
            return null;
        }

        protected string GetDefaultKey(AlarmRecord alarmRecord)
        {
            // The key joins the link path, the rule type name and the alarm type with no
            // separator.
            return $"{alarmRecord.LinkAlarmPath}{alarmRecord.AlarmRuleType.ToString()}{alarmRecord.AlarmType}";
        }
        #endregion
    }
}
