/*
 * Defines the cache shape, single object or list, and interval units.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Cache.Enum
{
    public enum CacheType
    {
        SingleObject = 0,
        List = 1
    }

    public enum IntervalType
    {
        Minute = 0,
        Hour = 1,
        Day = 2
    }
}
