/*
 * Pairs a cache file's location with a long value stored in its file name.
 */
namespace ZALVIRIO.SCADA.Database.OfflineCache
{
    public class CacheFile
    {
        public string Location { get; set; }//location

        public long UnixTimeInMillis { get; set; }//file name内的数值
    }
}
