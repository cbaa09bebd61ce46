using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using ZALVIRIO.SCADA.DataHelper.Entities;

namespace ZALVIRIO.SCADA.DataHelper.Utilities.InfluxDB
{
    /// <summary>
    /// Post-processing of history query results (column "time" first, as "select *" gives).
    /// </summary>
    public static class SerieHelper
    {
        private const string TimeColumn = "time";

        /// <summary>
        /// Every time value as a UTC DateTime, whatever form the server gave (UTC text, a zoned
        /// literal, a local DateTime).
        /// </summary>
        public static List<Serie> ToUtcSeries(List<Serie> series)
        {
            if (series == null) return new List<Serie>();
            foreach (var serie in series.Where(s => s?.Values != null && s.Columns != null))
            {
                var index = serie.Columns.IndexOf(TimeColumn);
                if (index < 0) continue;
                foreach (var row in serie.Values)
                {
                    row[index] = ToUtc(row[index]);
                }
            }
            return series;
        }

        /// <summary>
        /// Database and cache series joined per measurement (by serie name): cache rows are mapped
        /// onto the database columns, a cache row with the same time (to the millisecond the points are
        /// written with), Name and ParentPath as a database row is dropped, and the rows are ordered by time and cut to maxCount.
        /// </summary>
        public static List<Serie> MergeSeries(List<Serie> dbSeries, List<Serie> cacheSeries, bool? isDesc, int maxCount)
        {
            var result = new List<Serie>();
            var all = (dbSeries ?? new List<Serie>()).Concat(cacheSeries ?? new List<Serie>()).Where(s => s?.Columns != null);
            foreach (var group in all.GroupBy(s => s.Name))
            {
                var columns = group.First().Columns.ToList();
                foreach (var extra in group.SelectMany(s => s.Columns).Where(c => !columns.Contains(c)).Distinct().ToList())
                {
                    columns.Add(extra);
                }
                var rows = new List<object[]>();
                var keys = new HashSet<string>();
                foreach (var serie in group)
                {
                    foreach (var source in serie.Values ?? new object[0][])
                    {
                        var row = columns.Select(c => serie.Columns.IndexOf(c) is int i && i >= 0 && i < source.Length ? source[i] : null).ToArray();
                        var key = string.Join("\u0001", new[] { TimeColumn, "Name", "ParentPath" }
                            .Select(c => columns.IndexOf(c) is int i && i >= 0 ? (c == TimeColumn && ToUtc(row[i]) is DateTime t ? (t.Ticks / TimeSpan.TicksPerMillisecond).ToString() : Convert.ToString(row[i], CultureInfo.InvariantCulture)) : ""));
                        if (keys.Add(key)) rows.Add(row);
                    }
                }
                var timeIndex = columns.IndexOf(TimeColumn);
                IEnumerable<object[]> ordered = rows;
                if (timeIndex >= 0)
                {
                    ordered = UtilConvert.ObjToBool(isDesc) ? rows.OrderByDescending(r => ToUtc(r[timeIndex])) : rows.OrderBy(r => ToUtc(r[timeIndex]));
                }
                result.Add(new Serie { Name = group.Key, Tags = group.First().Tags, Columns = columns, Values = (maxCount > 0 ? ordered.Take(maxCount) : ordered).ToArray() });
            }
            return result;
        }

        /// <summary>
        /// Aggregated series without the buckets that had no data (every aggregate null, which
        /// GROUP BY time fills in).
        /// </summary>
        public static List<Serie> AggregateProcess(List<Serie> series)
        {
            if (series == null) return new List<Serie>();
            foreach (var serie in series.Where(s => s?.Values != null))
            {
                serie.Values = serie.Values.Where(row => row.Skip(1).Any(v => v != null)).ToArray();
            }
            return series;
        }

        internal static object ToUtc(object value)
        {
            switch (value)
            {
                case DateTime dt:
                    return dt.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(dt, DateTimeKind.Utc) : dt.ToUniversalTime();
                case DateTimeOffset dto:
                    return dto.UtcDateTime;
                case string text when DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var parsed):
                    return parsed.UtcDateTime;
                default:
                    return value;
            }
        }
    }

    public static class QueryHelper
    {
        /// <summary>
        /// One table per serie, named after it, with the serie's columns and at most maxCount
        /// rows.
        /// </summary>
        public static DataSet SeriesToDS(List<Serie> series, int maxCount)
        {
            var dataSet = new DataSet();
            foreach (var serie in (series ?? new List<Serie>()).Where(s => s?.Columns != null))
            {
                var table = new DataTable(serie.Name);
                foreach (var column in serie.Columns)
                {
                    table.Columns.Add(column, typeof(object));
                }
                foreach (var row in (serie.Values ?? new object[0][]).Take(maxCount > 0 ? maxCount : int.MaxValue))
                {
                    table.Rows.Add(row.Take(table.Columns.Count).Select(v => v ?? DBNull.Value).ToArray());
                }
                if (dataSet.Tables.Contains(table.TableName)) table.TableName += "_" + dataSet.Tables.Count;
                dataSet.Tables.Add(table);
            }
            return dataSet;
        }
    }
}
