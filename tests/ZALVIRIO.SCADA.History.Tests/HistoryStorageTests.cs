using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Threading;
using Newtonsoft.Json;
using Xunit;
using ZALVIRIO.SCADA.Database;
using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.DataHelper.Entities;

namespace ZALVIRIO.SCADA.History.Tests
{
    /// <summary>
    /// Tag values stored through the database engine the HDA module builds from its
    /// DatabaseConfig ("Type,File.dll" provider strings), then read back with a history query.
    /// InfluxDB: the real server (Debian's influxdb 1.x) on 127.0.0.1:8086, started by .ci/run.
    /// TDengine: the REST stand-in of stubs/TDengine on a port the test picks.
    /// </summary>
    public class HistoryStorageTests
    {
        private static DatabaseConfig LoadConfig(string clientType, string configType, string dll, object config)
        {
            var json = JsonConvert.SerializeObject(new
            {
                ClientProviderString = $"{clientType},{dll}",
                ConfigProviderString = $"{configType},{dll}",
                Config = config,
                DatabaseStrategies = new { ExpirationTime = 15 },
            });
            var databaseConfig = JsonConvert.DeserializeObject<DatabaseConfig>(json);
            Assert.NotNull(databaseConfig);
            return databaseConfig;
        }

        private static Point TagPoint(string measurement, string path, object value, DateTime time)
        {
            var name = path.Split('.').Last();
            var point = new Point { Measurement = measurement, Timestamp = time };
            point.Tags["Name"] = name;
            point.Tags["ParentPath"] = path.Substring(0, path.Length - name.Length - 1);
            point.Fields["Value"] = value;
            point.Fields["QualityStamp"] = 192;
            return point;
        }

        private static List<object[]> Rows(List<Serie> series, string name)
        {
            return series.Where(s => s.Values != null)
                .SelectMany(s => s.Values.Select(v => new { s.Columns, Row = v }))
                .Where(r => Equals(r.Row[r.Columns.IndexOf("Name")], name))
                .Select(r => new[] { r.Row[0], r.Row[r.Columns.IndexOf("Value")] })
                .ToList();
        }

        private static DateTime Utc(object time)
        {
            return time is DateTime dt ? dt.ToUniversalTime() : DateTimeOffset.Parse(time.ToString()).UtcDateTime;
        }

        [Fact]
        public void InfluxDB_StoresTagValues_AndHistoryQueryReturnsThem()
        {
            var dbName = "history_test_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var config = LoadConfig("ZALVIRIO.SCADA.InfluxDB.InfluxDbClient", "ZALVIRIO.SCADA.InfluxDB.Configuration.InfluxDbConnectionConfig",
                "ZALVIRIO.SCADA.InfluxDB.dll", new { ServerName = "http://127.0.0.1:8086", DatabaseName = dbName });
            var client = config.CreateClient();
            Assert.True(client.TestConnect(out string reason),
                "InfluxDB 1.x must listen on 127.0.0.1:8086 (.ci/run installs Debian's influxdb and starts influxd): " + reason);
            try
            {
                using (var engine = new DBEngine { CacheEnabled = false, DatabaseStrategies = config.DatabaseStrategies, DBClient = client })
                {
                    var now = DateTime.UtcNow;
                    Assert.True(engine.InsertPoint(TagPoint("TagRecord_FLOAT", "Tag.G1.T1", 1.5, now.AddSeconds(-2))));
                    Assert.True(engine.InsertPoint(TagPoint("TagRecord_FLOAT", "Tag.G1.T1", 2.5, now.AddSeconds(-1))));
                    Assert.True(engine.InsertPoint(TagPoint("TagRecord_INT", "Tag.G1.T2", 7, now.AddSeconds(-1))));
                    Assert.True(engine.InsertPoint(TagPoint("TagRecord_STR", "Tag.G1.T3", "a \"b\", c", now.AddSeconds(-1))));
                    // Older than the 15-day expiration: accepted but not written.
                    Assert.True(engine.InsertPoint(TagPoint("TagRecord_FLOAT", "Tag.G1.T1", 99.0, now.AddDays(-20))));

                    var series = engine.QueryDbToSerie(new List<string> { "Tag.G1.T1", "Tag.G1.T2", "Tag.G1.T3" }, now.AddDays(-21), now.AddMinutes(1)).Result;

                    var t1 = Rows(series, "T1");
                    Assert.Equal(new object[] { 1.5, 2.5 }, t1.Select(r => r[1]).ToArray());
                    Assert.True(Math.Abs((Utc(t1[0][0]) - now.AddSeconds(-2)).TotalMilliseconds) < 1);
                    Assert.Equal(7L, Rows(series, "T2").Single()[1]);
                    Assert.Equal("a \"b\", c", Rows(series, "T3").Single()[1]);
                }
            }
            finally
            {
                using (var admin = (ZALVIRIO.SCADA.InfluxDB.InfluxDbClient)LoadConfig("ZALVIRIO.SCADA.InfluxDB.InfluxDbClient",
                    "ZALVIRIO.SCADA.InfluxDB.Configuration.InfluxDbConnectionConfig", "ZALVIRIO.SCADA.InfluxDB.dll",
                    new { ServerName = "http://127.0.0.1:8086", DatabaseName = dbName }).CreateClient())
                {
                    admin.DropDatabase(dbName);
                }
            }
        }

        private class TestLog : IDbLog
        {
            public readonly List<string> Lines = new List<string>();
            private void Add(string level, string message) { lock (Lines) Lines.Add(level + " " + message); }
            public void Trace(string message) => Add("TRACE", message);
            public void Debug(string message) => Add("DEBUG", message);
            public void Info(string message) => Add("INFO", message);
            public void Warn(string message) => Add("WARN", message);
            public void WarnFormat(string format, params object[] args) => Add("WARN", string.Format(format, args));
            public void Error(string message) => Add("ERROR", message);
            public void Error(string message, Exception exception) => Add("ERROR", message + " " + exception);
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static List<string> CachedLines(string cacheDir)
        {
            var lines = new List<string>();
            foreach (var file in Directory.GetFiles(Path.Combine(cacheDir, "Caches"), "TagServer_*.txt", SearchOption.AllDirectories))
            {
                if (file.Contains("DeleteFaild")) continue;
                try { lines.AddRange(File.ReadAllLines(file).Where(l => l.Length > 0)); } catch (IOException) { }
            }
            return lines;
        }

        /// <summary>
        /// The write path with the memory cache and offline files on: while the server cannot be
        /// reached the points stay in the module's cache file; an engine started later on the same
        /// folder replays that file into InfluxDB (curl to /write, credentials URL-encoded; the
        /// server here has authentication off) and deletes it.
        /// </summary>
        [Fact]
        public void InfluxDB_PointsCachedWhileServerDown_AreRecoveredFromOfflineFile()
        {
            var dbName = "history_test_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var cacheDir = Path.Combine(Path.GetTempPath(), dbName);
            var log = new TestLog();
            ZALVIRIO.SCADA.Database.DataCache.DiskLimitManagerFactory.Reset();
            DBEngine NewEngine(string serverName)
            {
                var config = LoadConfig("ZALVIRIO.SCADA.InfluxDB.InfluxDbClient", "ZALVIRIO.SCADA.InfluxDB.Configuration.InfluxDbConnectionConfig",
                    "ZALVIRIO.SCADA.InfluxDB.dll", new { ServerName = serverName, DatabaseName = dbName, UserName = "history", Password = "p w+d" });
                config.DatabaseStrategies.CacheTime = 1;
                return new DBEngine(log) { OfflineEnabled = true, DatabaseStrategies = config.DatabaseStrategies, CacheFilePath = cacheDir, Measurements = new List<string> { "TagServer" }, DBClient = config.CreateClient() };
            }
            var now = DateTime.UtcNow;
            try
            {
                using (var engine = NewEngine($"http://127.0.0.1:{FreePort()}"))
                {
                    Assert.True(engine.InsertPoint(TagPoint("TagRecord_FLOAT", "Tag.G1.T1", 1.5, now.AddSeconds(-2))));
                    Assert.True(engine.InsertPoint(TagPoint("TagRecord_FLOAT", "Tag.G1.T1", 2.5, now.AddSeconds(-1))));
                }
                Assert.Equal(2, CachedLines(cacheDir).Count(l => l.StartsWith("TagRecord_FLOAT,Name=T1,ParentPath=Tag.G1 ")));

                using (var engine = NewEngine("http://127.0.0.1:8086"))
                {
                    List<object[]> rows = null;
                    for (int i = 0; i < 100 && (rows == null || rows.Count < 2); i++)
                    {
                        Thread.Sleep(200);
                        rows = Rows(engine.QueryDbToSerie(new List<string> { "Tag.G1.T1" }, now.AddMinutes(-1), now.AddMinutes(1)).Result, "T1");
                    }
                    Assert.True(rows.Count == 2, "not recovered: " + string.Join(Environment.NewLine, log.Lines));
                    Assert.Equal(new object[] { 1.5, 2.5 }, rows.Select(r => r[1]).ToArray());
                    // The file is deleted right after curl reports success.
                    for (int i = 0; i < 50 && CachedLines(cacheDir).Any(); i++)
                    {
                        Thread.Sleep(100);
                    }
                    Assert.Empty(CachedLines(cacheDir));
                    Assert.Contains(log.Lines, l => l.StartsWith("TRACE curl命令恢复成功"));
                }
            }
            finally
            {
                using (var admin = (ZALVIRIO.SCADA.InfluxDB.InfluxDbClient)LoadConfig("ZALVIRIO.SCADA.InfluxDB.InfluxDbClient",
                    "ZALVIRIO.SCADA.InfluxDB.Configuration.InfluxDbConnectionConfig", "ZALVIRIO.SCADA.InfluxDB.dll",
                    new { ServerName = "http://127.0.0.1:8086", DatabaseName = dbName }).CreateClient())
                {
                    admin.DropDatabase(dbName);
                }
                // The engine's background threads may still be writing markers here.
                try { Directory.Delete(cacheDir, true); } catch (IOException) { }
            }
        }

        /// <summary>
        /// A restart while the server is still down: the cache file the first run left is pending
        /// when the second run stops. Stopping must end, and the second run's points must stay in
        /// its cache file for a later replay.
        /// </summary>
        [Fact]
        public void Stop_WithOlderCacheFilePendingAndServerDown_EndsAndKeepsPoints()
        {
            var dbName = "history_test_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var cacheDir = Path.Combine(Path.GetTempPath(), dbName);
            var log = new TestLog();
            ZALVIRIO.SCADA.Database.DataCache.DiskLimitManagerFactory.Reset();
            var serverName = $"http://127.0.0.1:{FreePort()}";
            DBEngine NewEngine()
            {
                var config = LoadConfig("ZALVIRIO.SCADA.InfluxDB.InfluxDbClient", "ZALVIRIO.SCADA.InfluxDB.Configuration.InfluxDbConnectionConfig",
                    "ZALVIRIO.SCADA.InfluxDB.dll", new { ServerName = serverName, DatabaseName = dbName });
                config.DatabaseStrategies.CacheTime = 1;
                return new DBEngine(log) { OfflineEnabled = true, DatabaseStrategies = config.DatabaseStrategies, CacheFilePath = cacheDir, Measurements = new List<string> { "TagServer" }, DBClient = config.CreateClient() };
            }
            var now = DateTime.UtcNow;
            try
            {
                using (var engine = NewEngine())
                {
                    Assert.True(engine.InsertPoint(TagPoint("TagRecord_FLOAT", "Tag.G1.T1", 1.5, now.AddSeconds(-2))));
                }
                var engine2 = NewEngine();
                Assert.True(engine2.InsertPoint(TagPoint("TagRecord_FLOAT", "Tag.G1.T1", 2.5, now.AddSeconds(-1))));
                var stop = System.Threading.Tasks.Task.Run(() => engine2.Dispose());
                Assert.True(stop.Wait(TimeSpan.FromSeconds(30)), "Stop did not end");
                Assert.Equal(2, CachedLines(cacheDir).Count(l => l.StartsWith("TagRecord_FLOAT,Name=T1,ParentPath=Tag.G1 ")));
            }
            finally
            {
                try { Directory.Delete(cacheDir, true); } catch (IOException) { }
            }
        }

        /// <summary>
        /// The aggregation job's set-up: a retention policy (days, only ever lengthened) and a
        /// continuous query into it.
        /// </summary>
        [Fact]
        public void InfluxDB_RetentionPolicyAndContinuousQueryAreCreated()
        {
            var dbName = "history_test_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var config = LoadConfig("ZALVIRIO.SCADA.InfluxDB.InfluxDbClient", "ZALVIRIO.SCADA.InfluxDB.Configuration.InfluxDbConnectionConfig",
                "ZALVIRIO.SCADA.InfluxDB.dll", new { ServerName = "http://127.0.0.1:8086", DatabaseName = dbName });
            var client = (ZALVIRIO.SCADA.InfluxDB.InfluxDbClient)config.CreateClient();
            using (var engine = new DBEngine(new TestLog()) { CacheEnabled = false, DatabaseStrategies = config.DatabaseStrategies, DBClient = client })
            {
                try
                {
                    Assert.True(engine.CreateRetentionPolicy(new RetentionPolicyConfig { Name = "rp_30d", Duration = 30 }));
                    // A shorter duration leaves the policy as it is.
                    Assert.True(engine.CreateRetentionPolicy(new RetentionPolicyConfig { Name = "rp_30d", Duration = 10 }));
                    Assert.Equal(720, client.GetRetentionPolicies(dbName).Single(rp => rp.Name == "rp_30d").GetDurationHours());

                    Assert.True(engine.CreateQueryRule(new QueryRuleConfig
                    {
                        Name = "cq_t1", RetentionPolicyName = "rp_30d", SourceMearsuremnt = "TagRecord_FLOAT", DestinationMearsuremnt = "TagRecord_FLOAT_5m",
                        StatisticsInterval = "5m", AggregateEnum = new List<string> { "MEAN" }, Path = new List<string> { "Tag.G1.T1" },
                    }));
                    Assert.Contains("INTO " + dbName + ".rp_30d.TagRecord_FLOAT_5m", client.Query("SHOW CONTINUOUS QUERIES"));
                }
                finally
                {
                    client.DropDatabase(dbName);
                }
            }
        }

        [Fact]
        public void TDengine_StoresTagValues_AndHistoryQueryReturnsThem()
        {
            var port = FreePort();
            // The stand-in started as the README says.
            using var server = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("dotnet", $"TDengine.dll 127.0.0.1 {port}") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true });
            try
            {
                Assert.StartsWith("TDengine REST stand-in", server.StandardOutput.ReadLine());
                var config = LoadConfig("ZALVIRIO.SCADA.TDengine.TDengineClient", "ZALVIRIO.SCADA.TDengine.Entities.TDengineConnectionConfig",
                    "ZALVIRIO.SCADA.TDengine.dll", new { ServerName = $"http://127.0.0.1:{port}", DatabaseName = "scada", UserName = "root", Password = "taosdata" });
                using (var engine = new DBEngine { CacheEnabled = false, DatabaseStrategies = config.DatabaseStrategies, DBClient = config.CreateClient() })
                {
                    var now = DateTime.UtcNow;
                    Assert.True(engine.InsertPoint(TagPoint("TagRecord_FLOAT", "Tag.G1.T1", 1.5, now.AddSeconds(-2))));
                    Assert.True(engine.InsertPoint(TagPoint("TagRecord_FLOAT", "Tag.G1.T1", 2.5, now.AddSeconds(-1))));
                    Assert.True(engine.InsertPoint(TagPoint("TagRecord_INT", "Tag.G1.T2", 7, now.AddSeconds(-1))));
                    // Outside the queried range.
                    Assert.True(engine.InsertPoint(TagPoint("TagRecord_FLOAT", "Tag.G1.T1", 99.0, now.AddHours(-3))));

                    var series = engine.QueryDbToSerie(new List<string> { "Tag.G1.T1", "Tag.G1.T2" }, now.AddMinutes(-1), now.AddMinutes(1)).Result;

                    var t1 = Rows(series, "T1");
                    Assert.Equal(new object[] { 1.5, 2.5 }, t1.Select(r => r[1]).ToArray());
                    Assert.True(Math.Abs((Utc(t1[0][0]) - now.AddSeconds(-2)).TotalMilliseconds) < 1);
                    Assert.Equal(7L, Rows(series, "T2").Single()[1]);
                    Assert.Equal(3L, engine.Count(new List<string> { "Tag.G1.T1", "Tag.G1.T2" }, now.AddMinutes(-1), now.AddMinutes(1)).Result);
                }
            }
            finally
            {
                server.Kill();
            }
        }
    }
}
