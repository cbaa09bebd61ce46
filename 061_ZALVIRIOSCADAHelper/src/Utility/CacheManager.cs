/*
 * Keeps keyed items in two independent stores. CacheManager<T> wraps a concurrent dictionary that
 * only Add fills. Each Require overload looks up the key; on a miss it calls one of the assigned
 * factory delegates to build the item. On a hit or a miss alike, the item goes to ReceivedEvent
 * subscribers wrapped in a CacheItemArg. An item built on a miss is not stored, so the next
 * request for that key calls the factory again unless Add was used. CollectionCache<T> wraps a
 * plain Dictionary; its methods reject null or empty keys and return null or false instead of
 * throwing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Helper.Utility
{  /// <summary>
    /// 数据缓存管理
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CacheManager<T> : IDisposable
    {
        public CacheManager()
        {
        }

        /// <summary>
        /// Raised by the Require overloads, both when the key is cached and when a factory builds
        /// the item.
        /// </summary>
        public event ReceivedHandler ReceivedEvent;

        /// <summary>
        /// Miss factory for Require(key, recordNum). It must be assigned before that overload meets
        /// an uncached key. AddEntity, AddFunc2 and AddbySn play the same role for Require(key),
        /// Require(key, par) and RequireSn.
        /// </summary>
        public Func<string, int, T> AddFunc
        {
            set => addFunc = value;
            get => addFunc;
        }

        private Func<string, int, T> addFunc { set; get; }

        public Func<string, T> AddEntity
        {
            set => addEntity = value;
            get => addEntity;
        }

        private Func<string, T> addEntity { set; get; }

        public Func<string, string, T> AddFunc2
        {
            set => addFunc2 = value;
            get => addFunc2;
        }

        private Func<string, string, T> addFunc2 { set; get; }

        public Func<string, string, T> AddbySn
        {
            set => addbySn = value;
            get => addbySn;
        }

        private Func<string, string, T> addbySn { set; get; }

        /// <summary>
        /// Only Add writes entries here, and no member of this class removes any.
        /// </summary>
        private ConcurrentDictionary<string, T> _cache = new ConcurrentDictionary<string, T>();

        public void Start()
        {
        }

        /// <summary>
        /// Dispose has an empty body, so stopping leaves the cached entries in place.
        /// </summary>
        public void Stop()
        {
            Dispose();
        }

        /// <summary>
        /// recordNum defaults to 1 and reaches only AddFunc. Whatever the factory returns,
        /// including null or default, is passed to subscribers unchanged.
        /// </summary>
        public virtual void Require(string key, int recordNum = 1)
        {
            if (_cache.ContainsKey(key))
            {
                T cacheItem;
                if (_cache.TryGetValue(key, out cacheItem))
                {
                    RaiseReceive(key, cacheItem);
                }
            }
            else
            {
                T receivedItem;
                receivedItem = addFunc(key, recordNum);
                RaiseReceive(key, receivedItem);
            }
        }

        /// <summary>
        /// Unlike the other overloads, this one also returns the item. default(T) comes back only
        /// when the key disappears between ContainsKey and TryGetValue.
        /// </summary>
        public virtual T Require(string key, string par)
        {
            if (_cache.ContainsKey(key)) //已经缓存
            {
                T cacheItem;
                if (_cache.TryGetValue(key, out cacheItem))
                {
                    RaiseReceive(key, cacheItem);
                    return cacheItem;
                }
            }
            else //没有缓存
            {
                var receivedItem = addFunc2(key, par);
                RaiseReceive(key, receivedItem);
                return receivedItem;
            }

            return default(T);
        }

        public virtual void RequireSn(string key, string par)
        {
            if (_cache.ContainsKey(key))
            {
                T cacheItem;
                if (_cache.TryGetValue(key, out cacheItem))
                {
                    RaiseReceive(key, cacheItem);
                }
            }
            else
            {
                T receivedItem;
                receivedItem = addbySn(key, par);
                RaiseReceive(key, receivedItem);
            }
        }

        public virtual void Require(string key)
        {
            if (_cache.ContainsKey(key))
            {
                T cacheItem;
                if (_cache.TryGetValue(key, out cacheItem))
                {
                    RaiseReceive(key, cacheItem);
                }
            }
            else
            {
                T receivedItem;
                receivedItem = addEntity(key);
                RaiseReceive(key, receivedItem);
            }
        }

        /// <summary>
        /// TryAdd keeps the first item stored for a key. A later Add with the same key is ignored
        /// and reports nothing.
        /// </summary>
        public void Add(string key, T item)
        {
            _cache.TryAdd(key, item);
        }

        public int Count
        {
            get { return _cache.Count; }
        }

        /// <summary>
        /// Gives derived classes direct access to the cache. It returns default(T) for an absent
        /// key instead of throwing.
        /// </summary>
        protected T GetItem(string key)
        {
            T item;
            _cache.TryGetValue(key, out item);
            return item;
        }

        private void RaiseReceive(string key, T item)
        {
            // Subscribers receive this manager as sender, together with the requested key and the
            // resolved item.
            var result = new CacheItemArg<T>(key, item);

            ReceivedEvent(this, result);
        }

        public void Dispose()
        {
        }

        public delegate void ReceivedHandler(object sender, CacheItemArg<T> e);
    }

    public class CacheItemArg<T> : EventArgs
    {
        public CacheItemArg(string key, T item)
        {
            Item = item;
            Key = key;
        }

        public T Item { get; set; }

        public string Key { get; set; }
    }

    /// <summary>
    /// Every member checks for a null or empty key before touching the dictionary.
    /// </summary>
    public class CollectionCache<T> where T : class, new()
    {
        private Dictionary<string, T> _baseCollection = new Dictionary<string, T>();

        public Dictionary<string, T> BaseCollection
        {
            get { return _baseCollection; }
            private set
            {
                if (_baseCollection != value)
                {
                    _baseCollection = value;
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown key instead of throwing KeyNotFoundException.
        /// </summary>
        public T GetT(string key)
        {
            if (string.IsNullOrEmpty(key) || BaseCollection == null)
            {
                return null;
            }

            if (BaseCollection.ContainsKey(key))
            {
                return BaseCollection[key];
            }


            return null;
        }

        /// <summary>
        /// Reads and removes in one call. For example, OutGet("a") returns the item, and a second
        /// OutGet("a") returns null.
        /// </summary>
        public T OutGet(string key)
        {
            if (string.IsNullOrEmpty(key) || BaseCollection == null)
            {
                return null;
            }

            if (BaseCollection.ContainsKey(key))
            {
                var result = BaseCollection[key];
                BaseCollection.Remove(key);
                return result;
            }

            return null;
        }

        /// <summary>
        /// Insert-only: an existing key returns false and keeps its old item, and a null item is
        /// refused. Update is the way to replace an item.
        /// </summary>
        public virtual bool Add(string key, T item)
        {
            if (string.IsNullOrEmpty(key) || item == null || BaseCollection == null)
            {
                return false;
            }

            if (!BaseCollection.ContainsKey(key))
            {
                BaseCollection.Add(key, item);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Replaces only existing keys. An unknown key returns false and adds nothing.
        /// </summary>
        public virtual bool Update(string key, T item)
        {
            if (string.IsNullOrEmpty(key) || item == null || BaseCollection == null)
            {
                return false;
            }

            if (BaseCollection.ContainsKey(key))
            {
                BaseCollection[key] = item;
                return true;
            }

            return false;
        }

        public virtual bool Remove(string key)
        {
            if (string.IsNullOrEmpty(key) || BaseCollection == null)
            {
                return false;
            }

            // Returns false both for an unknown key and for a rejected key.
            return BaseCollection.ContainsKey(key) && BaseCollection.Remove(key);
        }
    }
}
