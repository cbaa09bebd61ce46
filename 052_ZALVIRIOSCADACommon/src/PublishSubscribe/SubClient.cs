/*
 * One subscription: it decides whether a message path matches, buffers matching messages, and
 * hands them out either when polled or by pushing. Its Parent must be a SubClientManager, because
 * FullName and every push read through it and the project state gates pushing. GetAndClearData
 * swaps the active buffer out under SyncLock and returns the old one. Push settings either send
 * each message at once on a task or buffer messages and send them on a one-shot timer that is
 * rearmed after each tick. _lastScanTime records the last poll or push for CheckTimeout.
 */
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Message;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    public class SubClient : PubSubNotifyCollection
    {
        private Timer _timer;

        private int _id;

        public int Id
        {
            get => _id;
            set
            {
                _id = value;
                // Setting the id also renames the client; for example, id 7 gives Name s7 and
                // FullName <parent>.s7.
                Name = $"s{_id}";
            }
        }

        public override string FullName => Parent.FullName + "." + Name;

        public SubSetting SubscribeSetting { get; set; }

        /// <summary>
        ///     For object property path
        /// </summary>
        public ConcurrentDictionary<string, bool> ObjectPaths { get; set; } = new ConcurrentDictionary<string, bool>();

        /// <summary>
        ///     For wildcard and regular expression
        /// </summary>
        public List<string> RegexPatterns { get; set; }

        public List<Msg> Data { get; set; } = new List<Msg>();

        /// <summary>
        /// 此缓存是针对订阅结果去重
        /// </summary>
        public ConcurrentDictionary<string, LatestDataCache> LatestDataCache { get; set; } = new ConcurrentDictionary<string, LatestDataCache>();

        /// <summary>
        /// Guards the swapping of Data and LatestDataCache and the adding to them, between
        /// producers in TryUpdate and readers in GetAndClearData.
        /// </summary>
        public readonly object SyncLock = new object();

        private DateTime _lastScanTime;

        public List<Msg> GetAndClearData()
        {
            _lastScanTime = DateTime.Now;
            List<Msg> results = null;
            // The list is swapped, not copied: the caller gets the old list and producers write to
            // a new one. When nothing is buffered, results stays null.
            if (SubscribeSetting.DataCacheMode == DataCacheMode.ProcessData)
            {
                lock (SyncLock)
                {
                    if (Data.Count > 0)
                    {
                        results = Data;
                        Data = new List<Msg>();
                    }
                }
            }
            else
            {
                results = new List<Msg>();
                ConcurrentDictionary<string, LatestDataCache> dataDic;
                lock (SyncLock)
                {
                    // Only the swap is locked; sorting by TimeStamp happens afterwards on the
                    // detached dictionary, so producers are not held up by it.
                    dataDic = this.LatestDataCache;
                    LatestDataCache = new ConcurrentDictionary<string, LatestDataCache>();
                }
                foreach (var item in dataDic.Values.OrderBy(item=>item.Data.TimeStamp))
                {
                    results.Add(item.Data);
                }
            }

            // MELLARIA subscriptions raise no ItemCleared or ItemAdded events.
            if (!SubscribeSetting.IsMELLARIASubscribe())
            {
                NotifyItemCleared();
            }

            return results;
        }

        public void Start()
        {
            _lastScanTime = DateTime.Now;
            if (SubscribeSetting is PushSubSetting pushSubscribeSetting)
            {
                if (pushSubscribeSetting.PublishMode == PublishMode.Interval)
                {
                    // A period of -1 makes the timer fire once after Interval; TimerCallback
                    // rearms it, so the next tick is scheduled only after the previous callback
                    // finishes.
                    _timer = new Timer(TimerCallback, null, pushSubscribeSetting.Interval, -1);
                }
            }
        }

        public void TimerCallback(object state)
        {
            if (SubscribeSetting is PushSubSetting pushSubscribeSetting &&
                pushSubscribeSetting.PublishMode == PublishMode.Interval)
            {
                // The push runs on a task so a slow receiver does not hold up the timer. While the
                // project is not running, or when pushing is not possible, the data stays cached
                // for the next round.
                if ((Parent as SubClientManager).Project.State == ProjectState.Running &&
                    (pushSubscribeSetting.PushDataAction?.CanPush() ?? false))
                {
                    var subMessage = new SubscribedMessage
                    {
                        SubscribeId = Id,
                        Succeed = true,
                        Data = GetAndClearData()
                    };
                    Task.Factory.StartNew(() =>
                    {
                        pushSubscribeSetting.PushDataAction.Push(subMessage);
                    });
                }

                // The timer is rearmed whether or not data was pushed; after Stop the field is
                // null and nothing is rearmed.
                _timer?.Change(pushSubscribeSetting.Interval, -1);
            }
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }

        public bool CheckTimeout()
        {
            // ExpirationTime is measured in minutes; for example, with 5, a client that has gone
            // more than 5 minutes without a poll or push counts as timed out.
            return (DateTime.Now - _lastScanTime).TotalMinutes > SubscribeSetting.ExpirationTime;
        }

        /// <summary>
        /// Results are remembered per path in ObjectPaths: exact subscribed paths hold true, and
        /// any other path is tested once against the patterns, with its outcome (true or false)
        /// stored for later calls.
        /// </summary>
        public bool IsMatch(string path)
        {
            if (ObjectPaths.TryGetValue(path, out bool result))
            {
                return result;
            }

            var patterns = RegexPatterns;
            if (patterns != null)
            {
                bool isMatch = false;
                foreach (var regularPattern in patterns)
                {
                    if (Regex.IsMatch(path, regularPattern))
                    {
                        isMatch = true;
                        break;
                    }
                }

                // TryAdd keeps the first stored outcome if another thread cached the same path in
                // the meantime.
                ObjectPaths.TryAdd(path, isMatch);
                return isMatch;
            }

            ObjectPaths.TryAdd(path, false);
            return false;
        }

        public void TryUpdate(Msg msg)
        {
            // RDDC subscription clients drop TimeDataMsg messages entirely.
            if (SubscribeSetting.IsRddcSubClient && msg is TimeDataMsg)
            {
                return;
            }

            if (!IsMatch(msg.FullName))
            {
                return;
            }

            if (SubscribeSetting is PushSubSetting pushSubscribeSetting)
            {
                // Unique (the HMI websocket's mode) pushes each message on its own at once, as Realtime does.
                if (pushSubscribeSetting.PublishMode == PublishMode.Realtime || pushSubscribeSetting.PublishMode == PublishMode.Unique)
                {
                    // In these modes, a message that arrives while pushing is impossible or the
                    // project is not running is dropped, not buffered.
                    if ((pushSubscribeSetting.PushDataAction?.CanPush() ?? false)
                        && ((Parent as SubClientManager).Project.State == ProjectState.Running))
                    {
                        var subMessage = new SubscribedMessage
                        {
                            SubscribeId = Id,
                            Succeed = true,
                            Data = new List<Msg> {msg}
                        };
                        Task.Factory.StartNew(() =>
                        {
                            pushSubscribeSetting.PushDataAction.Push(subMessage);
                        });
                        _lastScanTime = DateTime.Now;
                    }
                }
                else
                {
                    InternalUpdate(msg);
                }
            }
            else
            {
                InternalUpdate(msg);
            }
        }

        /// <summary>
        /// ProcessData mode buffers every message in arrival order; any other mode keeps only the
        /// latest message per key, which is where GetAndClearData reads them.
        /// </summary>
        private void InternalUpdate(Msg msg)
        {
            if (SubscribeSetting.DataCacheMode != DataCacheMode.ProcessData)
            {
                var data = new LatestDataCache(msg);
                lock (SyncLock) { LatestDataCache[data.Key] = data; }
            }
            else
            {
                lock (SyncLock) { Data.Add(msg); }
            }

            if (!SubscribeSetting.IsMELLARIASubscribe())
            {
                NotifyItemAdded(msg);
            }
        }

        public override void Add(object item)
        {
            var msg = Cast<Msg>(item);
            InternalUpdate(msg);
        }

        /// <summary>
        /// A JObject, as produced by JSON deserialization, is converted; any other item that is not
        /// a T becomes null.
        /// </summary>
        private T Cast<T>(object item) where T : class
        {
            if (item is JObject jObj)
            {
                return jObj.ToObject<T>();
            }

            return item as T;
        }

        public override void Clear()
        {
            Data.Clear();
            LatestDataCache.Clear();
        }

        /// <summary>
        /// Single messages cannot be removed or replaced.
        /// </summary>
        public override void Remove(object item)
        {
            throw new NotSupportedException();
        }

        public override void Replace(object item)
        {
            throw new NotSupportedException();
        }
    }
}
