using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ZALVIRIO.SCADA.DataHelper.Entities;
using ZALVIRIO.SCADA.DataHelper.Enums;

namespace ZALVIRIO.SCADA.DataHelper.Utilities.InfluxDB
{
    /// <summary>
    /// InfluxDB 1.x line protocol in millisecond precision: one point per line, as written to
    /// /write and to the offline cache files that are later posted there as they are.
    /// measurement,tag=v field=1.5,count=2i,text="a b" 1700000000000
    /// </summary>
    public class Formatter
    {
        /// <summary>
        /// Null for a point without measurement or without any non-null field, which the server
        /// would refuse.
        /// </summary>
        public string PointToString(Point point)
        {
            if (point == null || string.IsNullOrEmpty(point.Measurement) || point.Fields == null)
            {
                return null;
            }
            var fields = point.Fields.Where(f => f.Value != null && !string.IsNullOrEmpty(f.Key))
                .Select(f => Escape(f.Key, ",= ") + "=" + FormatFieldValue(f.Value)).ToList();
            if (fields.Count == 0)
            {
                return null;
            }
            var sb = new StringBuilder();
            sb.Append(Escape(point.Measurement, ", "));
            if (point.Tags != null)
            {
                // Tags in key order, as the server prefers; empty tag values cannot be written.
                foreach (var tag in point.Tags.Where(t => !string.IsNullOrEmpty(t.Value)).OrderBy(t => t.Key, StringComparer.Ordinal))
                {
                    sb.Append(',').Append(Escape(tag.Key, ",= ")).Append('=').Append(Escape(tag.Value, ",= "));
                }
            }
            sb.Append(' ').Append(string.Join(",", fields));
            if (point.Timestamp.HasValue)
            {
                sb.Append(' ').Append(point.Timestamp.Value.ToUnixTime());
            }
            return sb.ToString();
        }

        public string PointsToString(IEnumerable<Point> points)
        {
            return string.Join("\n", points.Select(PointToString).Where(l => !string.IsNullOrEmpty(l)));
        }

        /// <summary>
        /// Reads one line written by PointToString back into a point; result is false when the
        /// line is not valid line protocol.
        /// </summary>
        public Point StringToPoint(string line, out bool result)
        {
            result = false;
            try
            {
                var sections = Split(line.Trim(), ' ');
                if (sections.Count < 2 || sections.Count > 3)
                {
                    return null;
                }
                var point = new Point();
                var head = Split(sections[0], ',');
                point.Measurement = Unescape(head[0]);
                foreach (var tag in head.Skip(1))
                {
                    var kv = Split(tag, '=');
                    if (kv.Count != 2) return null;
                    point.Tags[Unescape(kv[0])] = Unescape(kv[1]);
                }
                foreach (var field in Split(sections[1], ','))
                {
                    var kv = Split(field, '=');
                    if (kv.Count != 2) return null;
                    point.Fields[Unescape(kv[0])] = ParseFieldValue(kv[1]);
                }
                if (string.IsNullOrEmpty(point.Measurement) || point.Fields.Count == 0)
                {
                    return null;
                }
                if (sections.Count == 3)
                {
                    point.Timestamp = UtilConvert.FromUnixTime(long.Parse(sections[2], CultureInfo.InvariantCulture));
                    point.Key = Point.GetKey(point.Timestamp, point.Tags);
                }
                point.Precision = TimeUnit.Milliseconds;
                result = true;
                return point;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// One serie per call, named after the first point's measurement, with the columns a
        /// "select *" gives: time first, then every tag and field key in name order.
        /// </summary>
        public static Serie PointsToSerie(Point[] points)
        {
            var serie = new Serie { Columns = new List<string> { "time" }, Values = new object[0][] };
            if (points == null || points.Length == 0)
            {
                return serie;
            }
            serie.Name = points[0].Measurement;
            var keys = points.SelectMany(p => p.Tags.Keys.Concat(p.Fields.Keys)).Distinct().OrderBy(k => k, StringComparer.Ordinal).ToList();
            foreach (var key in keys)
            {
                serie.Columns.Add(key);
            }
            serie.Values = points.Select(p =>
            {
                var row = new object[keys.Count + 1];
                row[0] = p.Timestamp;
                for (int i = 0; i < keys.Count; i++)
                {
                    if (p.Fields.TryGetValue(keys[i], out object field)) row[i + 1] = field;
                    else if (p.Tags.TryGetValue(keys[i], out string tag)) row[i + 1] = tag;
                }
                return row;
            }).ToArray();
            return serie;
        }

        private static string FormatFieldValue(object value)
        {
            switch (value)
            {
                case string s:
                    return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
                case bool b:
                    return b ? "true" : "false";
                case float f:
                    return f.ToString("R", CultureInfo.InvariantCulture);
                case double d:
                    return d.ToString("R", CultureInfo.InvariantCulture);
                case decimal m:
                    return m.ToString(CultureInfo.InvariantCulture);
                case DateTime dt:
                    return dt.ToUnixTime() + "i";
                case Enum e:
                    return Convert.ToInt64(e) + "i";
                case sbyte _:
                case byte _:
                case short _:
                case ushort _:
                case int _:
                case uint _:
                case long _:
                case ulong _:
                    return Convert.ToString(value, CultureInfo.InvariantCulture) + "i";
                default:
                    return FormatFieldValue(value.ToString());
            }
        }

        private static object ParseFieldValue(string text)
        {
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
            {
                return Unescape(text.Substring(1, text.Length - 2));
            }
            switch (text)
            {
                case "t": case "T": case "true": case "True": case "TRUE":
                    return true;
                case "f": case "F": case "false": case "False": case "FALSE":
                    return false;
            }
            if (text.EndsWith("i"))
            {
                return long.Parse(text.Substring(0, text.Length - 1), CultureInfo.InvariantCulture);
            }
            return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static string Escape(string value, string specials)
        {
            var sb = new StringBuilder(value.Length);
            foreach (var c in value)
            {
                if (c == '\\' || specials.IndexOf(c) >= 0) sb.Append('\\');
                sb.Append(c);
            }
            return sb.ToString();
        }

        private static string Unescape(string value)
        {
            var sb = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length) i++;
                sb.Append(value[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Splits on separators that are neither escaped nor inside a quoted string; the parts keep
        /// their escapes.
        /// </summary>
        private static List<string> Split(string text, char separator)
        {
            var parts = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    sb.Append(c).Append(text[++i]);
                    continue;
                }
                if (c == '"') quoted = !quoted;
                if (c == separator && !quoted)
                {
                    parts.Add(sb.ToString());
                    sb.Clear();
                    continue;
                }
                sb.Append(c);
            }
            parts.Add(sb.ToString());
            return parts;
        }
    }
}
