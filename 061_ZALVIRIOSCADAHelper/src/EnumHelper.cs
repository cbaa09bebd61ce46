/*
 * Fills a dictionary with one entry per value of an enum type, converting each value with
 * Convert.ChangeType to both the key type and the value type.
 */
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Helper
{
    public class EnumHelper
    {
        public static Dictionary<TKey, Tvalue> ConvertEnumToDictionary<TEnum, TKey, Tvalue>(Dictionary<TKey, Tvalue> dic = null) where TEnum : struct
        {
            // A dictionary passed in is added to and returned; a non-enum TEnum leaves it
            // unchanged.
            if (dic == null)
            {
                dic = new Dictionary<TKey, Tvalue>();
            }
            var type = typeof(TEnum);
            if (!type.IsEnum)
            {
                return dic;
            }
            foreach (var item in Enum.GetValues(type))
                dic.Add((TKey)Convert.ChangeType(item, typeof(TKey)), (Tvalue)Convert.ChangeType(item, typeof(Tvalue)));

            return dic;
        }


    }
}
