/*
 * Reads and writes object members through string paths such as "A.B", "Items[0]" or "Map[\"key\"]"
 * using reflection. GetValueByPath and SetValueByPath split the path on dots and recurse segment
 * by segment. Each name is resolved through a per-type cache of instance properties built by
 * GetPropertyInfos. Bracketed segments index into IList values, or when reading into IDictionary
 * values whose key text is converted with ChangeType. Missing members and null intermediates yield
 * null on read and no write on set.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.Common.Helper
{
    public static class ReflectionHelper
    {
        /// <summary>
        /// 通过属性路径获取该属性对应的值
        /// <para> ***** 若该属性路径 属性类型存在 是非集合类  则 直接取对应属性值 *****  </para>
        /// <para> A </para>
        /// <para> A.B </para>
        /// <para>  </para>
        /// <para> ***** 若该属性路径 属性类型存在 是集合类  则 取集合对应位置的值  *****  </para>
        /// <para> A[0] -->  A.Item[0] 、 A[\"0\"] -->  A.Item[0]  </para>
        /// <para> A[\"test\"] --> 该集合的Key为"test"的值 </para>
        /// <para> ***** 若该属性路径 属性不存在 则 到当前obj中找是否存在对应的FieldName或PropertyName值 *****  </para>
        /// <para> Test.A </para>
        /// </summary>
        /// <param name="src"></param>
        /// <param name="propertyPath"></param>
        /// <returns></returns>
        public static object GetValueByPath(this object src, string propertyPath)
        {
            if (src == null || string.IsNullOrEmpty(propertyPath)) { return null; }

            // A simple name is resolved here in one lookup. The code splits on dots or parses a
            // bracket only when no property has exactly this name.
            PropertyInfo propertyInfo = GetPropertyInfo(src, propertyPath);
            if (propertyInfo != null) { return propertyInfo.GetValue(src, null); } // 若存在则直接获取对应属性值

            string[] propertyItems = propertyPath.Split('.');
            if (propertyItems.Length > 1)
            {
                // Example: "A.B.C" reads "A" from src, then evaluates "B.C" on that result. A null
                // at any step ends the chain with null through ?..
                var subPropertyPath = string.Join(".", propertyItems.Skip(1)); // 去掉当前路径
                return src.GetValueByPath(propertyItems[0])?.GetValueByPath(subPropertyPath);
            }
            else
            {
                // Only a segment ending in a bracket is indexed. "Items[\"2\"]" gives field
                // "Items" and index text "2" once the quotes are stripped. "[0]" alone gives an
                // empty field name, which means src itself is indexed.
                if (Regex.IsMatch(propertyPath, @"\[\S{1,}\]$"))
                {
                    string itemFieldName = Regex.Match(propertyPath, @"\S{1,}(?=\[\S{0,}\])").Value;
                    string itemIndex = Regex.Match(propertyPath, @"(?<=\[)\S{1,}(?=\])").Value.Replace("\"", "");

                    if (string.IsNullOrEmpty(itemFieldName))
                    {
                        if (src is IList list)
                        {
                            int.TryParse(itemIndex, out int index);
                            // An index at or past Count yields null instead of reading the list.
                            return index < list.Count ? list[index] : null;

                        }
                        else if (src is IDictionary dictionary)
                        {
                            return GetDictionaryItem(dictionary, itemIndex);
                        }
                    }
                    else
                    {
                        // The part before the bracket is read with a full recursive lookup, then
                        // the bracket is applied to that value.
                        var val = src.GetValueByPath(itemFieldName);
                        if (val is IList list)
                        {
                            int.TryParse(itemIndex, out int index);
                            return index < list.Count ? list[index] : null;

                        }
                        else if (val is IDictionary dictionary)
                        {
                            return GetDictionaryItem(dictionary, itemIndex);
                        }
                    }

                }
            }
            return null; // 不存在
        }

        /// <summary>
        /// 设置对应属性路径值为指定值
        /// </summary>
        /// <param name="src"></param>
        /// <param name="propertyPath"></param>
        /// <param name="value"></param>
        public static void SetValueByPath(this object src, string propertyPath, object value)
        {
            if (src == null) { return; }

            // Every segment except the last is read with GetValueByPath, so "A[1].B" sets B on the
            // second element of A.
            string[] propertyItems = propertyPath.Split('.');
            if (propertyItems.Length > 1)
            {
                var subPropertyPath = string.Join(".", propertyItems.Skip(1)); // 去掉当前路径
                src.GetValueByPath(propertyItems[0])?.SetValueByPath(subPropertyPath, value);
            }
            else // 只有一个
            {
                // Only digit indexes are handled on write. Quoted or other bracket text falls
                // through to the plain property lookup, which finds no property of that name, so
                // nothing is written.
                if (Regex.IsMatch(propertyPath, @"\[\d{0,}\]$"))
                {
                    string itemFieldName = Regex.Match(propertyPath, @"\S{1,}(?=\[\d{0,}\])").Value;
                    int.TryParse(Regex.Match(propertyPath, @"(?<=\[)\d{1,}(?=\])").Value, out int itemIndex);
                    if (string.IsNullOrEmpty(itemFieldName)) // 说明其本身就是 List<>
                    {
                        if (src is IList list && itemIndex < list.Count)
                        {
                            list[itemIndex] = value;
                        }
                    }
                    else
                    {
                        // Unlike reading, the list must be a direct property of src. The element
                        // is replaced only when the index is below Count.
                        if (GetPropertyInfo(src, itemFieldName)?.GetValue(src, null) is IList list && itemIndex < list.Count)
                        {
                            list[itemIndex] = value;
                        }
                    }
                }
                else
                {
                    // The value is assigned without conversion, so it must already suit the
                    // property type.
                    GetPropertyInfo(src, propertyItems[0])?.SetValue(src, value, null);
                }
            }
        }
        /// <summary>
        /// The bracket text is converted to the dictionary's first generic argument, and that key
        /// is used for the lookup and the read. A missing key gives null.
        /// </summary>
        private static object GetDictionaryItem(IDictionary dictionary, string itemIndex)
        {
            var keyTypes = dictionary.GetType().GetGenericArguments();
            // For a Dictionary<int, T>, the text "5" becomes the int 5. A non-generic dictionary
            // is looked up with the string itself.
            object key = keyTypes.Length > 0 ? ChangeType(itemIndex, keyTypes[0]) : itemIndex;
            if (key != null && dictionary.Contains(key))
            {
                return dictionary[key];
            }
            return null;
        }
        private static PropertyInfo GetPropertyInfo(object src, string propertyName)
        {
            if (src == null) { return null; }
            if (string.IsNullOrEmpty(propertyName)) { return null; }
            return GetPropertyInfo(src.GetType(), propertyName);
        }
        private static PropertyInfo GetPropertyInfo(Type type, string propertyName)
        {
            if (type == null) { return null; }
            if (string.IsNullOrEmpty(propertyName)) { return null; }

            var dic = GetPropertyInfos(type);
            if (dic != null && dic.ContainsKey(propertyName))
            {
                return dic[propertyName];
            }

            return null;
        }

        /// <summary>
        /// Per-type cache mapping property names to PropertyInfo, shared across threads. Entries
        /// are never removed.
        /// </summary>
        static readonly ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>> propertyBuf = new ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>>();
        internal static Dictionary<string, PropertyInfo> GetPropertyInfos(Type type)
        {
            propertyBuf.TryGetValue(type, out Dictionary<string, PropertyInfo> collection);
            if (collection == null)
            {
                // Public and non-public instance properties are grouped by name, and the first one
                // returned is kept. Duplicate names, such as hidden base properties or overloaded
                // indexers, therefore do not make ToDictionary throw.
                var dic = type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .ToLookup(t => t.Name, t => t).ToDictionary(t => t.Key, t => t.FirstOrDefault());
                // If another thread stored this type first, TryAdd fails and the re-read returns
                // that stored dictionary, so all callers share one instance.
                propertyBuf.TryAdd(type, dic);
                propertyBuf.TryGetValue(type, out collection);
            }
            return collection;
        }

        public static object ChangeType(object value, Type type)
        {
            var t = type;

            try
            {
                // Nullable targets are unwrapped to the underlying type, so "5" with int? converts
                // as int and returns a boxed 5.
                if (t.IsGenericType && t.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
                {
                    if (value == null)
                        return null;

                    t = Nullable.GetUnderlyingType(t);
                }

                if (value == null)
                    return null;

                // An exact type match is returned unchanged.
                if (t == value.GetType())
                    return value;

                // Enums parse by name ignoring case, or by numeric text, so "running" matches a
                // member named Running. Empty text yields null.
                if (t.IsEnum)
                {
                    string valueStr = Convert.ToString(value);
                    if (valueStr.Length > 0)
                        return Enum.Parse(t, valueStr, true);
                    else
                        return null;
                }
                else
                {
                    string valueStr = Convert.ToString(value);
                    // Convert.ChangeType needs an IConvertible value and uses the current culture
                    // for strings. Any failure is caught below and turned into null.
                    if (valueStr.Length > 0)
                        return Convert.ChangeType(value, t);
                    else
                        return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
