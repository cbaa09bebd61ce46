/*
 * Holds the settings for one cache entry: its key, cache and interval types, size, timeout and
 * deadline.
 */
using ZALVIRIO.SCADA.Cache.Enum;

namespace ZALVIRIO.SCADA.Cache.Cfg
{
    public class CacheConfig
    {
        /// <summary>
        /// Defaults to 524288 (1024 * 512).
        /// </summary>
        public decimal CacheSize { get; set; } = 1024 * 512;

        public int OverTime { get; set; }

        public IntervalType IntervalType { get; set; }

        public string Key { get; set; }

        public CacheType CacheType { get; set; }

        public decimal CacheDeadLine { get; set; }
    }
}
