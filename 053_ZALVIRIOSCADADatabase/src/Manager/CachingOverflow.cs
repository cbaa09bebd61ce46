/*
 * Holds caching counters that start at zero, plus a static maximum of 4 that every instance
 * shares.
 */
namespace ZALVIRIO.SCADA.Database.Manager
{
    public class CachingOverflow
    {
        public int SavingCount { get; set; } = 0;

        public int Multiple { get; set; } = 0;

        public static int MaxCachingCount { get; set; } = 4;
        public int CachingSize { get; set; } = 0;
    }
}
