/*
 * Stores alarm records in a concurrent dictionary keyed by link path, rule type and alarm type
 * joined together, so each combination holds at most one record. Add, Remove and Replace accept an
 * AlarmRecord or a JObject, which is deserialized into one first. Adds and removals made through
 * TryAdd and TryRemove raise item notifications. Replace, Stop and changes through GetCollection
 * write to the dictionary directly and raise none.
 */
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.Alarm
{
    /// <summary> 报警记录集合 </summary>
    public class AlarmItemsObjCollection : Common.Collection.BaseItemsObjCollection, IEnumerable<AlarmRecord>
    {
        /// <summary>
        /// 获取完全限定名
        /// </summary>
        public override string FullName
        {
            get
            {
                if (Parent != null)
                {
                    // Puts an underscore before its own name: a parent "Alarm" and the name
                    // "Active" give "Alarm._Active".
                    return Parent.FullName + "._" + Name;
                }
                return "_" + Name;
            }
        }

        private ConcurrentDictionary<string, AlarmRecord> _alarmCollection = new ConcurrentDictionary<string, AlarmRecord>();

        public AlarmItemsObjCollection(string name, IBaseObject parent)
        {
            Name = name;
            Parent = parent;
        }

        public override void Add(object item)
        {
            // Input that is neither an AlarmRecord nor a JObject becomes null and is ignored
            // without any message.
            AlarmRecord alarmRecord = Cast<AlarmRecord>(item);
            if (alarmRecord != null)
            {
                //默认键（ 警报项路径+规则类型+报警类型 ）
                string key = GetDefaultKey(alarmRecord.LinkAlarmPath, alarmRecord.AlarmRuleType.ToString(), alarmRecord.AlarmType);
                // On a duplicate key the stored record is kept and the new one is dropped, with no
                // notification.
                if (_alarmCollection.ContainsKey(key))
                {
                    return;
                }
                else
                {
                    TryAdd(key, alarmRecord);
                }
            }
        }

        private T Cast<T>(object item) where T : class
        {
            // A JObject is deserialized into a new instance; any other object is cast, and a type
            // mismatch yields null.
            JObject obj = item as JObject;
            if (obj != null)
            {
                return obj.ToObject<T>();
            }
            
            T item2 = item as T;
            if (item2 != null)
            {
                return item2;
            }
            return null;
        }
        /// <summary>
        /// Removes the items from the collection.
        /// </summary>
        public override void Clear()
        {
            // Clears the dictionary, then raises one notification that the items were cleared.
            _alarmCollection.Clear();
            Logger.Info(Name + "   clear");
            NotifyItemCleared();
        }

        /// <summary>
        /// Removes the item from the collection.
        /// </summary>
        public override void Remove(object item)
        {
            try
            {
                // An input that cannot be converted gives null, which throws when the key is
                // built; the catch only logs it.
                AlarmRecord alarmRecord = Cast<AlarmRecord>(item);
                //默认键（变量名称+规则类型+报警类型）
                string key = GetDefaultKey(alarmRecord.LinkAlarmPath, alarmRecord.AlarmRuleType.ToString(), alarmRecord.AlarmType);
                if (!_alarmCollection.ContainsKey(key))
                {
                    return;
                }
                TryRemove(key);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
            }
        }
        /// <summary>
        /// 判断两条报警记录是否为同一条数据
        /// </summary>
        /// <param name="alarmRecordA"></param>
        /// <param name="alarmRecordB"></param>
        /// <returns></returns>
        bool AlarmEquals(AlarmRecord alarmRecordA, AlarmRecord alarmRecordB)
        {
            // Two records are equal when rule type, alarm type and AlarmID all match; the link
            // path is not compared.
            if (alarmRecordA.AlarmRuleType == alarmRecordB.AlarmRuleType)
            {
                if (alarmRecordA.AlarmType == alarmRecordB.AlarmType)
                {
                    if (alarmRecordA.AlarmID == alarmRecordB.AlarmID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Replace the item from the collection.
        /// </summary>
        public override void Replace(object item)
        {
            try
            {
                AlarmRecord alarmRecord = Cast<AlarmRecord>(item);

                if (alarmRecord == null)
                {
                    Console.WriteLine(Name + " Replace alarmReocrd is null");
                    Logger.Info(Name + " Replace alarmReocrd is null");
                    return;
                }
                // Replace removes and re-adds the record directly in the dictionary, so no add,
                // remove or replace notification is raised.
                string key = GetDefaultKey(alarmRecord.LinkAlarmPath, alarmRecord.AlarmRuleType.ToString(), alarmRecord.AlarmType);

                if (key == null)
                {
                    Logger.Info($"{nameof(AlarmItemsObjCollection)} key is null");
                }
                _alarmCollection.TryRemove(key, out _);
                _alarmCollection.TryAdd(key, alarmRecord);

                Console.WriteLine("替换成功");
            }
            catch (Exception ex)
            {
                Logger.Error(Name + ex.ToString());

            }
        }


        /// <summary>
        /// Copies the current values into a new array.
        /// </summary>
        public AlarmRecord[] ToArray()
        {
            return _alarmCollection.Values.ToArray();
        }

        /// <summary>
        /// Raises the removal notification only when a record was actually removed.
        /// </summary>
        public bool TryRemove(string key, out AlarmRecord alarmRecord)
        {
            bool result = _alarmCollection.TryRemove(key, out alarmRecord);
            if (result)
            {
                NotifyItemRemoved(alarmRecord);
            }
            return result;
        }


        public bool TryRemove(string key)
        {
            bool result = _alarmCollection.TryRemove(key, out var removed);
            if (result)
            {
                NotifyItemRemoved(removed);
            }
            return result;
        }
        public bool TryAdd(string key, AlarmRecord item)
        {
            // The notification is raised before the insert, so handlers run while the record is
            // not yet in the dictionary.
            if (_alarmCollection.ContainsKey(key))
            {
                return false;
            }
            NotifyItemAdded(item);
            return _alarmCollection.TryAdd(key, item);
        }

        /// <summary>
        /// Raises a replace notification for the record already stored under the key; it returns
        /// false if the key is absent.
        /// </summary>
        internal bool NotifyItemReplaced(string key)
        {
            if (_alarmCollection.TryGetValue(key, out var alarmRecord))
            {
                NotifyItemReplaced(alarmRecord);
                return true;
            }
            return false;
        }

        public AlarmRecord this[string key]
        {
            get
            {
                // Returns null for a missing key instead of throwing.
                if (!_alarmCollection.ContainsKey(key))
                {
                    return null;
                }
                return _alarmCollection[key];
            }

        }

        /// <summary>
        /// Enumerates the dictionary's Values, which ConcurrentDictionary returns as a copy, so
        /// adds made during enumeration are not seen.
        /// </summary>
        public IEnumerator<AlarmRecord> GetEnumerator()
        {
            return _alarmCollection.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _alarmCollection.Values.GetEnumerator();
        }

        /// <summary>
        /// Returns the live dictionary; changes made through it raise no notifications.
        /// </summary>
        public ConcurrentDictionary<string, AlarmRecord> GetCollection()
        {
            return _alarmCollection;
        }
        /// <summary>
        /// 获取键名称
        /// </summary>
        protected string GetDefaultKey(string linkAlarmPath, string alarmRuleType, string alarmType)
        {
            // Joins the parts without a separator: "A.B", "Analog" and "High" give
            // "A.BAnalogHigh".
            return $"{linkAlarmPath}{alarmRuleType}{alarmType}";
        }

        /// <summary>
        /// Empties the dictionary without the cleared notification that Clear raises.
        /// </summary>
        public void Stop()
        {
            _alarmCollection.Clear();
        }

        /// <summary>
        /// A lazy filter on an exact path match; it runs each time the result is enumerated.
        /// </summary>
        internal IEnumerable<AlarmRecord> GetAlarmRecords(string alarmPath)
        {
            return _alarmCollection.Values.Where(a => a.LinkAlarmPath == alarmPath);
        }
    }
}
