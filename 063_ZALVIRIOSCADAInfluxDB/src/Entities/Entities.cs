using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ZALVIRIO.SCADA.DataHelper.Entities;
using ZALVIRIO.SCADA.DataHelper.Utilities;
using ZALVIRIO.SCADA.DataHelper.Utilities.InfluxDB;

namespace ZALVIRIO.SCADA.InfluxDB.Entities
{
    public class Database
    {
        public string Name { get; set; }
    }

    public class User
    {
        public string Name { get; set; }

        public string Password { get; set; }
    }

    /// <summary>
    /// InfluxQL statements on measurements.
    /// </summary>
    public class Measurement
    {
        public static string ShowMeasurementOnDB(string dbName)
        {
            return $"SHOW MEASUREMENTS ON {Quote(dbName)}";
        }

        public static string ShowFieldKeys(string dbName, string tableName = null, string retentionPolicyName = "autogen")
        {
            var sql = $"SHOW FIELD KEYS ON {Quote(dbName)}";
            if (!string.IsNullOrEmpty(tableName))
            {
                sql += $" FROM {Quote(retentionPolicyName ?? "autogen")}.{Quote(tableName)}";
            }
            return sql;
        }

        public static string ShowTagKeys(string dbName)
        {
            return $"SHOW TAG KEYS ON {Quote(dbName)}";
        }

        public static string DropMeasurement(string measurement)
        {
            return $"DROP MEASUREMENT {Quote(measurement)}";
        }

        /// <summary>
        /// The oldest point of the measurement.
        /// </summary>
        public static string LimitAsc(string measurement, string rpName = "autogen")
        {
            return $"SELECT * FROM {Quote(rpName)}.{Quote(measurement)} ORDER BY time ASC LIMIT 1";
        }

        /// <summary>
        /// The newest point of the measurement.
        /// </summary>
        public static string LimitDesc(string measurement, string rpName = "autogen")
        {
            return $"SELECT * FROM {Quote(rpName)}.{Quote(measurement)} ORDER BY time DESC LIMIT 1";
        }

        internal static string Quote(string identifier)
        {
            return "\"" + (identifier ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
    }

    /// <summary>
    /// Points to write to one database and retention policy, rendered as line protocol by the
    /// formatter.
    /// </summary>
    public class WriteRequest
    {
        private readonly Formatter _formatter;

        public WriteRequest(Formatter formatter)
        {
            _formatter = formatter;
        }

        public string Database { get; set; }

        public string RetentionPolicy { get; set; }

        public IEnumerable<Point> Points { get; set; }

        public string GetLines()
        {
            return _formatter.PointsToString(Points ?? Enumerable.Empty<Point>());
        }
    }

    public class RetentionPolicy
    {
        public string Name { get; set; }

        /// <summary>
        /// An InfluxQL duration: "720h" when set, "720h0m0s" as the server reports it; "0s" is
        /// infinite.
        /// </summary>
        public string Duration { get; set; }

        public string ShardGroupDuration { get; set; }

        public int ReplicationCopies { get; set; } = 1;

        public bool Default { get; set; }

        public int GetDurationHours()
        {
            return (int)ParseDuration(Duration).TotalHours;
        }

        /// <summary>
        /// The rows of SHOW RETENTION POLICIES (name, duration, shardGroupDuration, replicaN,
        /// default).
        /// </summary>
        public static List<RetentionPolicy> GetRetentionPolicies(List<Serie> series)
        {
            var result = new List<RetentionPolicy>();
            foreach (var serie in series ?? new List<Serie>())
            {
                var columns = serie.Columns.ToList();
                foreach (var row in serie.Values ?? new object[0][])
                {
                    object Get(string column) => columns.IndexOf(column) is int i && i >= 0 ? row[i] : null;
                    result.Add(new RetentionPolicy
                    {
                        Name = Get("name")?.ToString(),
                        Duration = Get("duration")?.ToString(),
                        ShardGroupDuration = Get("shardGroupDuration")?.ToString(),
                        ReplicationCopies = UtilConvert.ObjToInt(Get("replicaN")),
                        Default = UtilConvert.ObjToBool(Get("default")),
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// The shard group length InfluxDB itself picks for a retention of that many hours: 1h
        /// below two days, 1d up to six months, 7d beyond.
        /// </summary>
        public static string GetShardGroupDuration(int hours)
        {
            if (hours > 0 && hours < 48) return "1h";
            if (hours > 0 && hours <= 180 * 24) return "24h";
            return "168h";
        }

        private static TimeSpan ParseDuration(string duration)
        {
            var total = TimeSpan.Zero;
            if (string.IsNullOrEmpty(duration)) return total;
            foreach (Match m in Regex.Matches(duration, @"(\d+)(ms|u|µ|ns|h|m|s|d|w)"))
            {
                var n = long.Parse(m.Groups[1].Value);
                switch (m.Groups[2].Value)
                {
                    case "w": total += TimeSpan.FromDays(7 * n); break;
                    case "d": total += TimeSpan.FromDays(n); break;
                    case "h": total += TimeSpan.FromHours(n); break;
                    case "m": total += TimeSpan.FromMinutes(n); break;
                    case "s": total += TimeSpan.FromSeconds(n); break;
                }
            }
            return total;
        }
    }

    public class Shard
    {
        public long Id { get; set; }

        public string Database { get; set; }

        public string Retention_Policy { get; set; }

        public DateTime Expiry_Time { get; set; }

        /// <summary>
        /// The rows of one SHOW SHARDS serie (id, database, retention_policy, ..., expiry_time).
        /// </summary>
        public static List<Shard> GetShardFromSerie(Serie serie)
        {
            var columns = serie.Columns.ToList();
            return (serie.Values ?? new object[0][]).Select(row =>
            {
                object Get(string column) => columns.IndexOf(column) is int i && i >= 0 ? row[i] : null;
                return new Shard
                {
                    Id = UtilConvert.ObjToLong(Get("id")),
                    Database = Get("database")?.ToString(),
                    Retention_Policy = Get("retention_policy")?.ToString(),
                    Expiry_Time = UtilConvert.ObjToDate(Get("expiry_time")),
                };
            }).ToList();
        }

        public static string DropShard(long id)
        {
            return $"DROP SHARD {id}";
        }
    }
}
