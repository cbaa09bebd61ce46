/*
 * Describes a database connection and its storage policy, and creates the matching client. JSON is
 * read through DatabaseConfigJsonConverter, which resolves the connection config type from
 * ConfigProviderString and, if LogProviderString is present, creates a log. CreateClient then
 * instantiates the type named by ClientProviderString by reflection, passing Config and the log.
 * DatabaseStrategies carries retention, cache and disk-limit settings, each with a default.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.Common.Helper;
using System;
using System.Collections.Generic;
using static ZALVIRIO.SCADA.Database.DiskSpaceLimit;

namespace ZALVIRIO.SCADA.Database

{
    [JsonConverter(typeof(DatabaseConfigJsonConverter))]
    public class DatabaseConfig : IEquatable<DatabaseConfig>
    {
        private IDbLog _log;
        private DatabaseStrategies _databaseStrategies;
        private List<RetentionPolicyConfig> _retentionPolicyConfigs;
        private List<QueryRuleConfig> _queryRuleConfigs;
        public string ClientProviderString { get; set; }
        public IConnectionConfig Config { get; set; }
        public string ConfigProviderString { get; set; }
        /// <summary>
        /// Lazily creates a default instance, so reading this property does not return null even
        /// after the converter assigns null for a missing "DatabaseStrategies" key.
        /// </summary>
        public DatabaseStrategies DatabaseStrategies { get => _databaseStrategies ?? (_databaseStrategies = new DatabaseStrategies()); set => _databaseStrategies = value; }
        public string LogProviderString { get; set; }
        public IDbLog Log { get; set; }

        public IDBClient CreateClient(IDbLog log = null)
        {
            // An explicit log takes precedence over the Log property; the chosen one is kept in
            // _log.
            if (log != null) _log = log;
            else _log = Log;
            // The provider type needs a public constructor that accepts the config and the log, in
            // that order.
            return (IDBClient)Activator.CreateInstance(CreateInstanceHelper.GetType(ClientProviderString), Config, _log);
        }

        /// <summary>
        /// Two configs whose Config is null count as equal whatever their other fields hold.
        /// Otherwise the Config types must match before Config.Equals and the strategies are
        /// compared.
        /// </summary>
        public bool Equals(DatabaseConfig other)
        {
            if (other == null) return false;
            if (Config == null && other.Config == null) return true;
            if (Config == null || other.Config == null) return false;
            if (ReferenceEquals(this, other)) return true;
            if (this.Config.GetType() != other.Config.GetType()) return false;
            return Config.Equals(other.Config) && DatabaseStrategies.Equals(other.DatabaseStrategies);
        }
    }

    public class DatabaseStrategies : IEquatable<DatabaseStrategies>
    {
        private DiskSpaceLimit _diskSpaceLimit;
        public bool AutoEnabled { get; set; } = false;
        public string RpName { get; set; }
        /// <summary>
        /// 数据过期时间，单位天
        /// </summary>
        public int ExpirationTime { get; set; } = 15;


        /// <summary>
        /// 缓存大小，单位：Kbytes
        /// </summary>
        public int CacheSize { get; set; } = 50000;

        /// <summary>
        /// 缓存清理间隔时间，单位天
        /// </summary>
        public int CacheTime { get; set; } = 15;
        /// <summary>
        /// 最大数据缓存数量
        /// </summary>
        public int MaxCachingCount { get; set; } = 5;
        /// <summary>
        /// 是否开启离线缓存
        /// </summary>
        public bool OfflineEnabled { get; set; } = true;

        /// <summary>
        /// 磁盘空间限制
        /// </summary>
        public DiskSpaceLimit DiskSpaceLimit { get => _diskSpaceLimit ?? (_diskSpaceLimit = new DiskSpaceLimit()); set => _diskSpaceLimit = value; }
        public int Gc_Interval { get; set; }
        public DatabaseStrategies()
        {
           
            _diskSpaceLimit = new DiskSpaceLimit();
        }

        /// <summary>
        /// Only ExpirationTime, CacheSize, CacheTime and RpName are compared. AutoEnabled,
        /// OfflineEnabled, MaxCachingCount, Gc_Interval and DiskSpaceLimit do not affect equality.
        /// </summary>
        public bool Equals(DatabaseStrategies other)
        {
            if (other == null) return false;

            return this.ExpirationTime == other.ExpirationTime &&
                this.CacheSize == other.CacheSize &&
                this.CacheTime == other.CacheTime &&
                this.RpName == other.RpName;
        }
    }

    public class DiskSpaceLimit
    {
        public enum DataStorageMode
        {
            DeleteOldData = 0,
            PauseStorage = 1,
        }

        public DataStorageMode StorageMode { get; set; }
        /// <summary>
        /// Excluded from JSON, so it keeps this default unless it is set in code.
        /// </summary>
        [JsonIgnore]
        public string StorageDir { get; set; } = "/var/lib/influxdb";
        /// <summary>
        /// A public field rather than a property; Newtonsoft still reads and writes public fields.
        /// </summary>
        public int CheckInterval = 30;
        public int WarnPercent { get; set; } = 80;
        public int CeilingPercent { get; set; } = 95;
    }

    public class DatabaseConfigJsonConverter : JsonConverter
    {
        /// <summary>
        /// Not called during serialization because CanWrite is false, so the default serializer
        /// writes DatabaseConfig instead.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {

        }

        /// <summary>
        /// The two provider strings are required: a missing key leaves GetValue null, and the
        /// ToString call throws. That exception, like any other, makes the method return null.
        /// Provider and log keys are matched case-insensitively, while "DatabaseStrategies" and
        /// "Config" must match exactly.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                JObject jObject = JObject.Load(reader);
                var result = new DatabaseConfig();
                result.ConfigProviderString = jObject.GetValue(nameof(result.ConfigProviderString), StringComparison.OrdinalIgnoreCase).ToString();
                result.ClientProviderString = jObject.GetValue(nameof(result.ClientProviderString), StringComparison.OrdinalIgnoreCase).ToString();
                result.DatabaseStrategies = jObject.GetValue("DatabaseStrategies")?.ToObject<DatabaseStrategies>();
                result.Config = jObject.GetValue("Config").ToObject(CreateInstanceHelper.GetType(result.ConfigProviderString)) as IConnectionConfig;
                result.LogProviderString = jObject.GetValue("LogProviderString", StringComparison.OrdinalIgnoreCase)?.ToString();
                if (!string.IsNullOrEmpty(result.LogProviderString)) result.Log = CreateInstanceHelper.CreateInstance<IDbLog>(result.LogProviderString);
                return result;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Accepts any type; the converter is attached by attribute to DatabaseConfig only.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return true;
        }
        public override bool CanWrite => false;
    }


}
