using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZALVIRIO.SCADA.DataHelper.Entities;
using ZALVIRIO.SCADA.DataHelper.Utilities;

namespace ZALVIRIO.SCADA.DataHelper.Mapping
{
    /// <summary>
    /// Maps record objects to points and query rows back to objects through their DbColumn
    /// attributes: the primary key is the time, index columns are tags, ignored columns are left
    /// out and every other property is a field. The reflection data is cached per type.
    /// </summary>
    public static class MappingCache
    {
        public const string TimeColumn = "time";

        private class ColumnMap
        {
            public PropertyInfo Property;
            public string Name;
            public DbColumn Column;
        }

        private static readonly ConcurrentDictionary<Type, List<ColumnMap>> _maps = new ConcurrentDictionary<Type, List<ColumnMap>>();

        private static List<ColumnMap> GetMap(Type type)
        {
            return _maps.GetOrAdd(type, t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .Select(p =>
                {
                    var column = p.GetCustomAttribute<DbColumn>(true);
                    return new ColumnMap { Property = p, Column = column, Name = string.IsNullOrEmpty(column?.ColumnName) ? p.Name : column.ColumnName };
                })
                .Where(m => m.Column == null || !m.Column.IsIgnore)
                .ToList());
        }

        /// <summary>
        /// The measurement is the type name; the caller may rename it.
        /// </summary>
        public static Point ConvertToPoint(object obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            if (obj is Point p) return p;
            var point = new Point { Measurement = obj.GetType().Name };
            foreach (var map in GetMap(obj.GetType()))
            {
                var value = map.Property.GetValue(obj);
                if (map.Column != null && map.Column.IsPrimaryKey)
                {
                    point.Timestamp = UtilConvert.ObjToDate(value);
                }
                else if (map.Column != null && map.Column.IsIndex)
                {
                    var text = value?.ToString();
                    if (!string.IsNullOrEmpty(text)) point.Tags[map.Name] = text;
                }
                else if (value != null)
                {
                    point.Fields[map.Name] = value;
                }
            }
            if (point.Timestamp.HasValue)
            {
                point.Key = Point.GetKey(point.Timestamp, point.Tags);
            }
            return point;
        }

        /// <summary>
        /// One object per row: the "time" column goes to the primary-key property, the other
        /// columns to the property of the same column name (case ignored). Values are converted to
        /// the property type; columns without a property are skipped.
        /// </summary>
        public static List<T> ConvertFromSerieToObj<T>(this Serie serie) where T : new()
        {
            var result = new List<T>();
            if (serie?.Values == null || serie.Columns == null) return result;
            var map = GetMap(typeof(T)).Where(m => m.Property.CanWrite).ToList();
            var targets = serie.Columns.Select(c => c == TimeColumn
                    ? map.FirstOrDefault(m => m.Column != null && m.Column.IsPrimaryKey) ?? map.FirstOrDefault(m => string.Equals(m.Name, c, StringComparison.OrdinalIgnoreCase))
                    : map.FirstOrDefault(m => string.Equals(m.Name, c, StringComparison.OrdinalIgnoreCase)))
                .ToList();
            foreach (var row in serie.Values)
            {
                var obj = new T();
                for (int i = 0; i < targets.Count && i < row.Length; i++)
                {
                    var target = targets[i];
                    if (target == null || row[i] == null) continue;
                    var type = Nullable.GetUnderlyingType(target.Property.PropertyType) ?? target.Property.PropertyType;
                    object value = row[i];
                    if (type == typeof(DateTime))
                    {
                        value = UtilConvert.ObjToDate(value);
                    }
                    else if (!type.IsInstanceOfType(value))
                    {
                        value = ObjectConvertHelper.ChangeType(value, type);
                    }
                    target.Property.SetValue(obj, value);
                }
                result.Add(obj);
            }
            return result;
        }
    }
}
