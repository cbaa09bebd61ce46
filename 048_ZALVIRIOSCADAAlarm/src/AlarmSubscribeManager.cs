/*
 * Keeps the registry of client alarm subscriptions, keyed by a long ID in a concurrent dictionary.
 * The parameterless Subscribe picks the next free ID under a lock. It then creates a subscription,
 * which starts that subscription's idle timer, and seeds it with a snapshot of the active alarms.
 * Subscribe(id) instead registers an empty subscription under an ID the caller chooses. AddAlarm
 * fans each new record out to every subscription, and GetAlarms drains one batch for a given ID.
 * Subscriptions leave through RemoveSubscribe, which the idle timer also calls, or all at once
 * through Stop.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Alarm
{
    public class AlarmSubscribeManager : BaseObjCollection<AlarmSubCollection>
    {
        /// <summary>
        /// AutoID is static, so every manager instance shares it. It holds the next candidate ID;
        /// Stop resets it to 1 and Add raises it.
        /// </summary>
        private static long AutoID = 1;
        private static readonly object IdLock = new object();
        // 本系统所有客户端订阅的报警，ID-客户端
        private ConcurrentDictionary<long, AlarmSubCollection> _alarmSubscribeCollection;
        /// <summary>
        /// The property creates the dictionary on first use. The indexer, GetKeys, GetValues and
        /// IsUniqueName read the field directly and handle null themselves.
        /// </summary>
        internal ConcurrentDictionary<long, AlarmSubCollection> AlarmSubscribeCollection => _alarmSubscribeCollection ?? (_alarmSubscribeCollection = new ConcurrentDictionary<long, AlarmSubCollection>());
        public override AlarmSubCollection this[string name]
        {
            get
            {
                if (_alarmSubscribeCollection == null)
                {
                    return null;
                }
                // When no name matches, FirstOrDefault yields a default pair with key 0. The
                // lookup then returns null unless a subscription with ID 0 exists.
                var key = _alarmSubscribeCollection.FirstOrDefault(kv => kv.Value.Name == name).Key;
                _alarmSubscribeCollection.TryGetValue(key, out var alarmSubCollection);
                return alarmSubCollection;
            }
        }

        public override string FullName
        {
            get
            {
                return "Alarm." + Name;
            }
        }

        public AlarmSubscribeManager(AlarmManager alarmManager, string name)
        {
            Parent = alarmManager;
            Name = name;
        }

        internal List<AlarmRecord> GetAlarms(long subscribeId)
        {
            if (AlarmSubscribeCollection.ContainsKey(subscribeId))
            {
                // An unknown ID gets an empty list rather than null.
                return AlarmSubscribeCollection[subscribeId]?.GetAlarmRecords();
            }
            return new List<AlarmRecord>();
        }

        /// <summary>
        /// SMDC订阅
        /// </summary>
        public long Subscribe()
        {
            try
            {
                long id;
                bool added;
                lock (IdLock)
                {
                    // For example, with AutoID at 3 and IDs 3 and 4 taken, GenerateID returns 5
                    // and AutoID becomes 6.
                    id = GenerateID(AutoID);
                    AutoID = id + 1;
                    added = AlarmSubscribeCollection.TryAdd(id, new AlarmSubCollection(id, this));
                }
                if (added)
                {
                    Logger.Info("MELLARIA subscribe alarm ID: " + id);

                    if (Parent is AlarmManager manager)
                    {
                        // The snapshot is copied to an array. Listeners are notified of the new
                        // subscription before its records are added.
                        AlarmRecord[] allAlarms = manager.AlarmRecordCollection.AlarmCollection.ToArray(); // 为集合赋值
                        NotifyItemAdded(AlarmSubscribeCollection[id]); // 通知监听推送测点变化
                        AlarmSubscribeCollection[id].Add(allAlarms);
                    }
                }

                // -1 signals that no subscription was created, whether TryAdd failed or an
                // exception occurred.
                return added ? id : -1;
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
                return -1;
            }
        }

        /// <summary>
        /// Rcms 发送订阅
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool Subscribe(long id)
        {
            // Only positive IDs not already present are accepted. The new subscription starts its
            // idle timer but is not seeded with existing alarms.
            if (id <= 0)
            {
                return false;
            }
            if (!AlarmSubscribeCollection.ContainsKey(id))
            {
                var subs = new AlarmSubCollection(id, this);
                NotifyItemAdded(subs);
                return AlarmSubscribeCollection.TryAdd(id, subs);
            }
            return false;
        }
        /// <summary>
        /// 取消订阅
        /// </summary>
        public bool RemoveSubscribe(long id)
        {
            // An unknown ID counts as already removed and returns true. False comes back only when
            // the entry vanishes between the check and the removal.
            if (AlarmSubscribeCollection.ContainsKey(id))
            {
                if (AlarmSubscribeCollection.TryRemove(id, out var item))
                {
                    NotifyItemRemoved(item);
                    // Stop disposes the subscription's timer and empties its queue.
                    item.Stop();
                    Logger.Info("MELLARIA remove subscribe alarm ID: " + id);
                    return true;
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取一个不重复的客户端id
        /// </summary>
        private long GenerateID(long id)
        {
            if (AlarmSubscribeCollection.ContainsKey(id))
            {
                // Each occupied ID adds one level of recursion until a free one is found.
                return GenerateID(++id);
            }
            return id;
        }

        internal void AddAlarm(AlarmRecord alarm)
        {
            // Every subscription receives the same record instance.
            foreach (var sub in AlarmSubscribeCollection.Values)
            {
                sub?.Add(alarm);
            }
        }

        internal bool SubIDIsValid(long id)
        {
            return AlarmSubscribeCollection.ContainsKey(id);
        }

        #region 状态

        public void Start()
        {

        }

        public void Stop()
        {
            foreach (var s in AlarmSubscribeCollection.Values)
            {
                s?.Stop();
            }
            AlarmSubscribeCollection.Clear();
            // Subscription IDs start again from 1 after Stop.
            AutoID = 1;
        }
        #endregion

        #region 增，删，查，改

        public override void Add(object item)
        {
            Logger.Info("AlarmSubscribeManager add 1");
            var subCollection = Cast<AlarmSubCollection>(item);
            if (subCollection != null)
            {
                Logger.Info("AlarmSubscribeManager add 2");
                // A collection built from JSON comes through the parameterless constructor, so its
                // idle timer is not running after this add.
                subCollection.Parent = this;
                AlarmSubscribeCollection.AddOrUpdate(subCollection.ID, subCollection, (id, subs) => subCollection);
                // AutoID is raised to the ID itself, not ID+1. GenerateID then skips that occupied
                // ID on the next Subscribe.
                AutoID = Math.Max(subCollection.ID, AutoID);
            }
        }

        public override void Clear()
        {
            AlarmSubscribeCollection.Clear();
        }

        public override void Remove(object item)
        {
            var subCollection = Cast<AlarmSubCollection>(item);
            if (subCollection != null)
            {
                // Unlike RemoveSubscribe, this neither stops the collection nor raises a
                // notification.
                AlarmSubscribeCollection.TryRemove(subCollection.ID, out _);
            }
        }

        /// <summary>
        /// Json静态类型识别转换
        /// </summary>
        private T Cast<T>(object item) where T : class
        {
            if (item is JObject)
                return ((JObject)item).ToObject<T>();
            if (item is T tt)
                return tt;
            return null;
        }

        public override List<string> GetKeys()
        {
            // This returns null before any subscription exists, whereas GetValues returns an empty
            // list.
            return _alarmSubscribeCollection?.Select(kv => kv.Value.Name).ToList();
        }

        public override List<AlarmSubCollection> GetValues()
        {
            if (_alarmSubscribeCollection == null)
            {
                return new List<AlarmSubCollection>();
            }

            return _alarmSubscribeCollection.Select(kv => kv.Value).ToList();
        }

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            // The name is unique when the dictionary does not exist yet or no subscription's name
            // matches.
            return _alarmSubscribeCollection?.Any(kv => kv.Value.Name == name) != true;
        }
        #endregion
    }
}
