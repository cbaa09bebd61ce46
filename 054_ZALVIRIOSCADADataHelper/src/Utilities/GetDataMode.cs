/*
 * Chooses where a time-range query reads from, given a cache window of cacheTime seconds ending
 * now. Ranges that start inside the window use only the cache, ranges that straddle its start
 * combine cache and database, and all others use offline data and the database.
 */
using System;
using ZALVIRIO.SCADA.DataHelper.Enums;

namespace ZALVIRIO.SCADA.DataHelper.Utilities
{
    public class GetDataMode
    {
        public static QueryDataMode GetQueryDataMode(DateTime startTime, DateTime endTime, int cacheTime)
        {
            if (cacheTime > 0)
            {
                startTime = startTime.ToUniversalTime();
                endTime = endTime.ToUniversalTime();
                DateTime cacheDateTime = DateTime.Now.AddSeconds(-cacheTime).ToUniversalTime();

                // Example: cacheTime 60 at 10:00 puts the boundary at 09:59, so a 09:58 to 10:00
                // query straddles it. A cacheTime of zero or less always skips the cache.
                if (startTime < cacheDateTime && endTime > cacheDateTime)

                {
                    return QueryDataMode.CacheAndDatabase;
                }
                else if (startTime >= cacheDateTime)
                {
                    return QueryDataMode.OnlyCache;
                }
                else
                {
                    return QueryDataMode.OfflineAndDatabase;
                }

            }
            return QueryDataMode.OfflineAndDatabase;

        }

    }
}
