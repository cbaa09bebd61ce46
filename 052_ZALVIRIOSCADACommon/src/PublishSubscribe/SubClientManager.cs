/*
 * Keeps live subscription clients in a dictionary keyed by integer id and acts as their parent
 * collection. Every message the project's MsgCache receives is passed to each client's TryUpdate.
 * Clients are also listed in this manager's own MsgCache, created with listening disabled, and in
 * an Objects map whose first entry is the manager itself. Start arms a one-second timer that drops
 * timed-out clients while the project runs, and Stop disposes it and closes every client.
 */
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Common.Object;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    public class SubClientManager:PubSubNotifyCollection
    {
        readonly IProject _project;
        private Timer _timer;
        private object LockObj = new object();
        private readonly Counter _counter = new Counter();
        private readonly ConcurrentDictionary<int, SubClient> _subscribeClientDic = new ConcurrentDictionary<int, SubClient>();

        public ConcurrentDictionary<string, IBaseObject> Objects { get; private set; }

        public MsgCache MsgCache { get; set; }

        public IProject Project => _project;

        /// <summary>
        /// Resolves names made of "s" plus the id: "s12" looks up client 12, while null, "s", "sx"
        /// or an unknown id give null.
        /// </summary>
        public SubClient this[string name]
        {
            get
            {
                if (name == null)
                {
                    return null;
                }

                if (name.StartsWith("s") && name.Length >= 2 && int.TryParse(name.Substring(1), out int id))
                {
                    if (_subscribeClientDic.TryGetValue(id, out SubClient client))
                    {
                        return client;
                    }
                }
                return null;
            }
        }

        public override string FullName => Name;

        public SubClientManager(IProject project)
        {
            _project = project;
            project.MsgCache.MsgReceived += MsgCache_MsgReceived;
            Name = "PublishSubscribeManager";

            // Objects holds the manager under its FullName, overridden here to the plain Name.
            MsgCache = new MsgCache(project) { MsgCacheConfig = { EnableListen = false } };
            Objects = new ConcurrentDictionary<string, IBaseObject>();
            Objects.TryAdd(FullName, this);
            MsgCache.Listen(this);
        }

        public void Start()
        {
            // A period of -1 makes the timer one-shot; the callback re-arms it at its end, so
            // passes never overlap.
            _timer = new Timer(TimeoutCallback, null, 1000, -1);
        }

        public void TimeoutCallback(object state)
        {
            // Clients expire only while the project is Running; removing entries inside the
            // foreach is permitted because ConcurrentDictionary enumeration tolerates concurrent
            // changes.
            if (_project.State == ProjectState.Running)
            {
                foreach (var kv in _subscribeClientDic)
                {
                    if (kv.Value.CheckTimeout())
                    {
                        _subscribeClientDic.TryRemove(kv.Key, out var subClient);
                        subClient?.Stop();
                        MsgCache.UnListen(subClient);
                        Objects.TryRemove(subClient.FullName, out _);

                        // Removal is announced only when IsMELLARIASubscribe is false, the same
                        // rule AddClient, UpdateClient and RemoveClient apply.
                        if (!subClient.SubscribeSetting.IsMELLARIASubscribe())
                        {
                            NotifyItemRemoved(subClient);
                        }

                        subClient.Parent = null;
                        Logger.Info($"Subscribe client timeout {kv.Key}. Source: {subClient.SubscribeSetting.Source}");
                    }
                }
            }

            // Change on a timer already disposed by Stop throws ObjectDisposedException, which is
            // swallowed so a pass racing Stop ends quietly.
            try
            {
                _timer?.Change(1000, -1);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
            CloseAllClient();
        }

        public int GetNextCounter()
        {
            return _counter.GetNextCounter();
        }

        public void ChangeCounter(int targetCounter)
        {
            _counter.ChangeCounter(targetCounter);
        }

        public int GetCounterCurrentValue()
        {
            return _counter.GetCurrentValue();
        }

        /// <summary>
        /// TryUpdate is called on every client for every message received from the project cache.
        /// </summary>
        private void MsgCache_MsgReceived(object sender, MsgEventArgs e)
        {
            foreach (var kv in _subscribeClientDic)
            {
                kv.Value.TryUpdate(e.Msg);
            }
        }

        public bool AddClient(SubClient subscribeClient)
        {
            if (subscribeClient == null) { return false; }

            subscribeClient.Parent = this;
            subscribeClient.Start();

            if (!subscribeClient.SubscribeSetting.IsMELLARIASubscribe())
            {
                NotifyItemAdded(subscribeClient);
            }
            Objects.TryAdd(subscribeClient.FullName, subscribeClient);
            MsgCache.Listen(subscribeClient);
            // The return value is that of the final id insert, false when the id is already
            // present.
            return _subscribeClientDic.TryAdd(subscribeClient.Id, subscribeClient);
        }

        public bool UpdateClient(int id, SubClient subscribeClient)
        {
            if (!_subscribeClientDic.ContainsKey(id))
            {
                return false;
            }

            // The replacement is forced onto the old id, and the old client's Data and
            // LatestDataCache are handed over before Start, so the resubscribed client keeps that
            // state.
            subscribeClient.Id = id;
            var oldSubscribeClient = _subscribeClientDic[id];

            subscribeClient.Parent = this;
            _subscribeClientDic.TryUpdate(id, subscribeClient, oldSubscribeClient);
            oldSubscribeClient.Stop();

            subscribeClient.Data = oldSubscribeClient.Data;
            subscribeClient.LatestDataCache = oldSubscribeClient.LatestDataCache;
            subscribeClient.Start();

            Logger.Info($"ReSubscribe {id}");

            if (!subscribeClient.SubscribeSetting.IsMELLARIASubscribe())
            {
                NotifyItemReplaced(subscribeClient);
            }
            MsgCache.UnListen(oldSubscribeClient);
            MsgCache.Listen(subscribeClient);
            // TryUpdate succeeds only when the entry under the new client's FullName still holds
            // the old client.
            Objects.TryUpdate(subscribeClient.FullName, subscribeClient, oldSubscribeClient);
            return true;
        }

        public bool RemoveClient(int id)
        {
            bool result = _subscribeClientDic.TryRemove(id, out SubClient subscribeClient);
            if (result)
            {
                subscribeClient.Stop();
                Logger.Info($"UnSubscribe {id}");

                if (!subscribeClient.SubscribeSetting.IsMELLARIASubscribe())
                {
                    NotifyItemRemoved(subscribeClient);
                }
                MsgCache.UnListen(subscribeClient);
                Objects.TryRemove(subscribeClient.FullName, out _);
                subscribeClient.Parent = null;
            }
            return result;
        }

        public SubClient GetSubscribeClient(int id)
        {
            _subscribeClientDic.TryGetValue(id, out SubClient subscribeClient);
            return subscribeClient;
        }

        /// <summary>
        /// Stops and unlinks every client and empties the dictionary without raising removal
        /// notifications, unlike RemoveClient.
        /// </summary>
        public void CloseAllClient()
        {
            foreach (var kv in _subscribeClientDic)
            {
                kv.Value.Stop();
                Objects.TryRemove(kv.Value.FullName, out _);
                MsgCache.UnListen(kv.Value);
                kv.Value.Parent = null;
            }
            _subscribeClientDic.Clear();
        }

        /// <summary>
        /// Detaches from the project's MsgReceived event before base disposal so that cache no
        /// longer calls into this manager.
        /// </summary>
        public override void Dispose()
        {
            if (_project != null && _project.MsgCache != null)
            {
                _project.MsgCache.MsgReceived -= MsgCache_MsgReceived;
            }

            base.Dispose();
        }


        public List<string> GetKeys()
        {
            // Returns the clients' Name values, not their ids.
            return _subscribeClientDic.Select(kv => kv.Value.Name).ToList();
        }

        public List<SubClient> GetValues()
        {
            return _subscribeClientDic.Select(kv => kv.Value).ToList();
        }

        /// <summary>
        /// Only an "s&lt;number&gt;" name whose number is already a client id is rejected: with
        /// client 5 present, "s5" is not unique while "abc", "s" or "s5x" are.
        /// </summary>
        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            if (name == null || !name.StartsWith("s") || name.Length < 2)
            {
                return true;
            }

            if (int.TryParse(name.Substring(1), out var id))
            {
                if (_subscribeClientDic.ContainsKey(id))
                {
                    return false;
                }
            }

            return true;
        }

        public override void Add(object item)
        {
            var subClient = Cast<SubClient>(item);
            AddClient(subClient);
            // After adding, the shared counter is set to the client's id through ChangeCounter.
            ChangeCounter(subClient.Id);
        }

        /// <summary>
        /// A JObject is converted with ToObject, an instance of T is returned as is, and anything
        /// else yields null.
        /// </summary>
        T Cast<T>(object item) where T : class
        {
            if (item is JObject jObject)
            {
                return jObject.ToObject<T>();
            }

            if (item is T t)
            {
                return t;
            }

            return null;
        }


        public override void Remove(object item)
        {
            var subClient = Cast<SubClient>(item);
            RemoveClient(subClient.Id);
        }

        public override void Replace(object item)
        {
            var subClient = Cast<SubClient>(item);
            UpdateClient(subClient.Id, subClient);
        }

        public override void Clear()
        {
            // Clearing through the collection interface is rejected; CloseAllClient is the way to
            // empty the clients.
            throw new NotSupportedException();
        }
    }
}
