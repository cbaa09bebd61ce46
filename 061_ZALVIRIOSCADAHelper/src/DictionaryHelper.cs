/*
 * Finds a dictionary key by its value, comparing the trimmed string forms of the values.
 */
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Helper
{
    public class DictionaryHelper
    {
        /// <summary>
        /// 复据字典中的值取得key
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="dictionary"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static object GetKeyFromDicWithValue<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TValue value)
        {
            // Returned unchanged when the dictionary is null or empty, when no value matches, or
            // when the lookup throws.
            object key = "";
            try
            {
                if (dictionary != null && dictionary.Count > 0)
                {
                    foreach (KeyValuePair<TKey, TValue> item in dictionary)
                    {
                        // Example: a stored value "A " matches a search for "A", and the first
                        // match in enumeration order wins. A null stored or searched value throws
                        // here, and the exception is logged.
                        if (item.Value.ToString().Trim() == value.ToString().Trim())
                        {
                            key = item.Key;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.ErrorException(e);
            }

            return key;
        }

    }
}
