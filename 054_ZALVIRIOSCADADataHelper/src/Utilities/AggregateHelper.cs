using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.DataHelper.Utilities
{
    /// <summary>
    /// Turns the numeric aggregate and time-unit codes of history queries into InfluxQL names.
    /// </summary>
    public static class AggregateHelper
    {
        /// <summary>
        /// Flags of AggregateEnum; 0 (LAST) alone asks for the last value. For example 10 (MAX|MEAN)
        /// gives ["MAX","MEAN"].
        /// </summary>
        public static List<string> GetAggregateList(uint aggregate)
        {
            var list = new List<string>();
            if (aggregate == (uint)AggregateEnum.LAST)
            {
                list.Add(AggregateEnum.LAST.ToString());
                return list;
            }
            foreach (AggregateEnum item in Enum.GetValues(typeof(AggregateEnum)))
            {
                if (item != AggregateEnum.LAST && (aggregate & (uint)item) == (uint)item)
                {
                    list.Add(item.ToString());
                }
            }
            return list;
        }

        /// <summary>
        /// The InfluxQL duration unit of an AggregateTimeUnit code; an unknown code gives null.
        /// </summary>
        public static string GetTimeUint(uint timeUnit)
        {
            return Enum.IsDefined(typeof(AggregateTimeUnit), (int)timeUnit) ? ((AggregateTimeUnit)timeUnit).ToString() : null;
        }

        /// <summary>
        /// True when the aggregate needs numeric values (MAX, MIN or MEAN); FIRST and LAST work on
        /// any value.
        /// </summary>
        public static bool CheckNumeric(uint aggregate)
        {
            return (aggregate & (uint)(AggregateEnum.MAX | AggregateEnum.MIN | AggregateEnum.MEAN)) != 0;
        }
    }
}
