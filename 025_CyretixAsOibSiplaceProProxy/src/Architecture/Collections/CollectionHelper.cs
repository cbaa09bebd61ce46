using System;
using System.Collections;
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using ContractObjectBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;
using ContractIdentity = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections
{
    /// <summary>
    /// Compares a proxy collection with the server data that is about to be loaded into it. Keys and items are
    /// matched by identity: objects by OID (proxy object and data contract alike), enums by their number,
    /// key pairs part by part, other values by equality. The owners load the data themselves and use the results
    /// to remove stale entries afterwards and to reuse objects that are still there.
    /// </summary>
    public static class CollectionHelper
    {
        /// <summary>Comparable identity of a key or item.</summary>
        internal static object Id(object value)
        {
            if (value == null)
                return null;
            var proxyObject = value as IObject;
            if (proxyObject != null)
                return "o" + proxyObject.OID;
            var contractObject = value as ContractObjectBase;
            if (contractObject != null)
                return "o" + contractObject.OID;
            var identity = value as Objects.Identity;
            if (identity != null)
                return "i" + identity.OID;
            var contractIdentity = value as ContractIdentity;
            if (contractIdentity != null)
                return "i" + contractIdentity.OID;
            if (value is Enum)
                return Convert.ToInt32(value);
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
                return Tuple.Create(Id(type.GetProperty("Key").GetValue(value, null)), Id(type.GetProperty("Value").GetValue(value, null)));
            return value;
        }

        private static HashSet<object> Ids(IEnumerable values)
        {
            var ids = new HashSet<object>();
            if (values != null)
                foreach (object value in values)
                    ids.Add(Id(value));
            return ids;
        }

        /// <summary>The keys of <paramref name="proxyKeys"/> that do not occur among <paramref name="dataKeys"/>.</summary>
        private static List<TKey> Missing<TKey>(IEnumerable<TKey> proxyKeys, IEnumerable dataKeys)
        {
            var result = new List<TKey>();
            if (proxyKeys == null)
                return result;
            HashSet<object> present = Ids(dataKeys);
            foreach (TKey key in proxyKeys)
                if (!present.Contains(Id(key)))
                    result.Add(key);
            return result;
        }

        /// <summary>Keys of a dictionary with collection records that the new data no longer holds.</summary>
        public static List<TKey> GetItemsToBeRemovedSimple<TValue, TKey, TDataValue, TDataKey>(ref DictionaryProxy<TKey, TValue> proxy, IDictionary<TDataKey, KeyValuePair<int, TDataValue>> data)
        {
            return Missing(proxy == null ? null : proxy.Keys, data == null ? null : data.Keys);
        }

        /// <summary>Object keys of the dictionary that the new data no longer holds.</summary>
        public static List<TKey> GetItemsToBeRemoved<TDataKey, TDataValue, TKey, TValue>(ref DictionaryProxy<TKey, TValue> proxy, IDictionary<TDataKey, TDataValue> data)
        {
            return Missing(proxy == null ? null : proxy.Keys, data == null ? null : data.Keys);
        }

        /// <summary>Keys made of an object and an enum that the new data (enum as int) no longer holds.</summary>
        public static List<KeyValuePair<TKey1, TKey2>> GetItemsToBeRemovedIObjectKeyAndEnumKey<TKey1, TKey2, TValue, TDataKey1, TDataKey2, TDataValue>(ref DictionaryProxy<KeyValuePair<TKey1, TKey2>, TValue> proxy, IDictionary<KeyValuePair<TDataKey1, TDataKey2>, TDataValue> data)
        {
            return Missing(proxy == null ? null : proxy.Keys, data == null ? null : data.Keys);
        }

        /// <summary>Keys made of two objects that the new data no longer holds.</summary>
        public static List<KeyValuePair<TKey1, TKey2>> GetItemsToBeRemoved2IObjectKeys<TKey1, TKey2, TValue, TDataKey1, TDataKey2, TDataValue>(ref DictionaryProxy<KeyValuePair<TKey1, TKey2>, TValue> proxy, IDictionary<KeyValuePair<TDataKey1, TDataKey2>, TDataValue> data)
        {
            return Missing(proxy == null ? null : proxy.Keys, data == null ? null : data.Keys);
        }

        /// <summary>Keys made of three parts ((a, b), c) that the new data no longer holds.</summary>
        public static List<KeyValuePair<KeyValuePair<TKey1, TKey2>, TKey3>> GetItemsToBeRemoved3<TKey1, TKey2, TKey3, TValue, TDataKey1, TDataKey2, TDataKey3, TDataValue>(ref DictionaryProxy<KeyValuePair<KeyValuePair<TKey1, TKey2>, TKey3>, TValue> proxy, IDictionary<KeyValuePair<KeyValuePair<TDataKey1, TDataKey2>, TDataKey3>, TDataValue> data)
        {
            return Missing(proxy == null ? null : proxy.Keys, data == null ? null : data.Keys);
        }

        /// <summary>Items of the list that the new data no longer holds.</summary>
        public static List<T> GetListItemsToBeRemoved<TData, T>(ref ListProxy<T> proxy, IEnumerable<TData> data)
        {
            return Missing(proxy, data);
        }

        /// <summary>
        /// Entries of the dictionary whose key the new data no longer holds; <paramref name="toBeAdded"/> gets the data
        /// entries that are new or hold another object than the dictionary.
        /// </summary>
        public static Dictionary<TKey, TValue> GetItemsToBeRemovedPrimiveKeyValueType<TKey, TValue, TDataValue>(DictionaryProxy<TKey, TValue> proxy, IDictionary<TKey, TDataValue> data, out Dictionary<TKey, TDataValue> toBeAdded)
        {
            var toBeRemoved = new Dictionary<TKey, TValue>();
            toBeAdded = new Dictionary<TKey, TDataValue>();
            if (data != null)
                foreach (KeyValuePair<TKey, TDataValue> entry in data)
                {
                    TValue current;
                    if (proxy == null || !proxy.TryGetValue(entry.Key, out current) || !Equals(Id(current), Id(entry.Value)))
                        toBeAdded.Add(entry.Key, entry.Value);
                }
            if (proxy != null)
                foreach (KeyValuePair<TKey, TValue> entry in proxy)
                    if (data == null || !data.ContainsKey(entry.Key))
                        toBeRemoved.Add(entry.Key, entry.Value);
            return toBeRemoved;
        }

        /// <summary>As GetItemsToBeRemovedPrimiveKeyValueType, for enum keys that the data holds as int.</summary>
        public static Dictionary<TKey, TValue> GetItemsToBeRemovedPrimiveKeyEnum<TKey, TValue, TDataValue>(DictionaryProxy<TKey, TValue> proxy, IDictionary<int, TDataValue> data, out Dictionary<TKey, TDataValue> toBeAdded)
        {
            var typed = new Dictionary<TKey, TDataValue>();
            if (data != null)
                foreach (KeyValuePair<int, TDataValue> entry in data)
                    typed.Add((TKey)Enum.ToObject(typeof(TKey), entry.Key), entry.Value);
            return GetItemsToBeRemovedPrimiveKeyValueType(proxy, typed, out toBeAdded);
        }

        /// <summary>Position in the new data -> item of the list with the same identity, for items that can be reused.</summary>
        public static Dictionary<int, T> GetNewIndexesAndObjects<TData, T>(ListProxy<T> proxy, IList<TData> data)
        {
            return Reusable(proxy, data);
        }

        /// <summary>As GetNewIndexesAndObjects, for data with collection records; positions count from 0 in data order.</summary>
        public static Dictionary<int, T> GetNewIndexesAndObjectsSimple<TData, T>(ListProxy<T> proxy, IDictionary<int, TData> data)
        {
            return Reusable(proxy, data == null ? null : data.Values);
        }

        private static Dictionary<int, T> Reusable<TData, T>(ListProxy<T> proxy, IEnumerable<TData> data)
        {
            var result = new Dictionary<int, T>();
            if (proxy == null || data == null)
                return result;
            var available = new List<T>(proxy);
            int index = 0;
            foreach (TData item in data)
            {
                object id = Id(item);
                int found = available.FindIndex(candidate => Equals(Id(candidate), id));
                if (found >= 0)
                {
                    result.Add(index, available[found]);
                    available.RemoveAt(found);
                }
                index++;
            }
            return result;
        }
    }
}
