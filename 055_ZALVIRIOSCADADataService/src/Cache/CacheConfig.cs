/*
 * Settings for CacheClient: cache directory (Runtime by default), retention in minutes (10 by
 * default) and BrokeDataMode, which is Abandon by default, meaning nothing is cached.
 */
using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.DataService.Cache
{
    public class CacheConfig
    {
        [Newtonsoft.Json.JsonIgnore]
        public string FileName { get; set; }

        public string CacheFilePath { get; set; } = "Runtime";

        public int PersistenceTime
        {
            get;
            set;
        } = 10;

        public BrokeDataMode BrokeDataMode
        {
            get;
            set;
        } = BrokeDataMode.Abandon;
    }

        public enum BrokeDataMode
        {
                Abandon = 1,
                Cache = 2
        }
}
