using System.Collections.Concurrent;
using System.Collections.Generic;
using ZALVIRIO.SCADA.DataService.Cache;

namespace ZALVIRIO.SCADA.DataService
{
    /// <summary>
    /// The sending side of a channel: a queue of messages to send, a disk cache for those that
    /// could not be sent, and a count of those dropped.
    /// </summary>
    public abstract class BaseDataServiceClient<T>
    {
        /// <summary>
        /// Messages waiting to be sent.
        /// </summary>
        internal ConcurrentQueue<IValueItemMsg> Msgs { get; set; } = new ConcurrentQueue<IValueItemMsg>();

        internal CacheClient<T> CacheClient { get; set; }

        internal OutPutAbandonLog OutPutAbandonLog { get; set; }

        /// <summary>
        /// The channel this client sends for.
        /// </summary>
        public BaseDataServiceChannel Channel { get; set; }

        internal abstract void Start();

        internal abstract void Stop();

        internal abstract void Send(T t);

        protected bool IsConnection()
        {
            return Channel != null && Channel.IsConnection();
        }

        /// <summary>
        /// Keeps an unsent message in the disk cache; with no running cache (mode Abandon) it is
        /// dropped and counted.
        /// </summary>
        protected void AddToCache(T t)
        {
            if (CacheClient != null && CacheClient.IsStarted && CacheClient.CacheConfig.BrokeDataMode == BrokeDataMode.Cache)
            {
                CacheClient.Add(t);
            }
            else
            {
                OutPutAbandonLog?.AddAbandonCount();
            }
        }

        /// <summary>
        /// Takes the cached messages out of the cache files, oldest first.
        /// </summary>
        protected List<T> GetCacheData()
        {
            return CacheClient?.LoadCacheFiles();
        }
    }
}
