using ZALVIRIO.SCADA.DataService.Cache;

namespace ZALVIRIO.SCADA.DataService
{
    /// <summary>
    /// Settings of a broker link that reconnects on its own and may cache unsent messages on disk.
    /// </summary>
    public abstract class BaseCacheConfig : LinkConfig
    {
        /// <summary>
        /// The disk cache for messages that could not be sent.
        /// </summary>
        public CacheConfig CacheConfig { get; set; } = new CacheConfig();

        /// <summary>
        /// Pause between reconnect attempts, in milliseconds.
        /// </summary>
        public int ReconnectInterval { get; set; } = 5000;
    }
}
