using System;
using System.Threading;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.DataService
{
    /// <summary>
    /// The connection of a group link to its broker or server. The group link creates it from
    /// LinkConfig.ChannelType, inits it with itself, starts it before its items and stops it after them.
    /// </summary>
    public abstract class BaseDataServiceChannel : IDisposable
    {
        [JsonIgnore]
        public DataLink DataLink { get; protected set; }

        /// <summary>
        /// Whether the broker or server is connected.
        /// </summary>
        public bool Connection { get; set; }

        /// <summary>
        /// A timer the channel may use for its own checks; Dispose stops it.
        /// </summary>
        protected Timer Timer { get; set; }

        public virtual bool IsConnection()
        {
            return Connection;
        }

        public virtual bool Init(DataLink dataLink)
        {
            DataLink = dataLink;
            return true;
        }

        internal abstract void Start();

        internal abstract void Stop();

        internal abstract void Send(ValueItem valueItem);

        public virtual void Dispose()
        {
            Timer?.Dispose();
            Timer = null;
        }
    }
}
