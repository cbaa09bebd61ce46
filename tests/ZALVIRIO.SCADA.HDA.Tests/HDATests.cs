using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.DataHelper.Entities;
using ZALVIRIO.SCADA.SuperSocket.Rpc;

namespace ZALVIRIO.SCADA.HDA.Tests
{
    /// <summary>
    /// The HDA module in a running project: InfluxDB is the real server (Debian's influxdb 1.x on
    /// 127.0.0.1:8086, started by .ci/run); TDengine is the REST stand-in of stubs/TDengine.
    /// </summary>
    public class HDATests
    {
        private static readonly List<string> Count = new List<string> { "Tag.Demo.Count" };

        /// <summary>
        /// Value column of the rows of one tag (by Name) in the series, oldest first.
        /// </summary>
        private static List<object> Values(IEnumerable<Serie> series, string name)
        {
            return series.Where(s => s?.Values != null)
                .SelectMany(s => s.Values.Select(v => new { s.Columns, Row = v }))
                .Where(r => Equals(r.Row[r.Columns.IndexOf("Name")], name))
                .OrderBy(r => Convert.ToDateTime(r.Row[0]))
                .Select(r => r.Row[r.Columns.IndexOf("Value")])
                .ToList();
        }

        private static List<Serie> Series(Response<object> response)
        {
            Assert.Null(response.Error);
            return (List<Serie>)response.Data;
        }

        private static List<Serie> QueryDb(HDARun run, List<string> paths)
        {
            return run.Server.HDAManager.GetDBEngineByModuleName("Tag").QueryDbToSerie(paths, DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddMinutes(1)).Result;
        }

        /// <summary>
        /// The simulator's values of a tag are stored, and the module's command answers a history
        /// query for the tag path over the WebAPI link (dataService/webapi/HDA/...).
        /// </summary>
        [Fact]
        public void InfluxDB_SimulatorValuesAreStored_AndHistoryQueriesReturnThem()
        {
            using (var run = HDARun.Start(webApi: true))
            {
                var from = DateTime.Now.AddMinutes(-1);
                // Stored: the simulator's values of Tag.Demo.Sine, as TagRecord_FLOAT rows.
                Assert.True(HDARun.WaitFor(() => Values(QueryDb(run, new List<string> { "Tag.Demo.Sine" }), "Sine").Count >= 3),
                    "simulator values reach InfluxDB");
                Assert.Contains("TagRecord_FLOAT", HDARun.InfluxQuery("SHOW MEASUREMENTS", run.DbName));

                // Over the WebAPI as a client calls the module's command: series for the tag path.
                var answer = run.Post("dataService/webapi/HDA/QueryToSER",
                    new JArray(new JArray("Tag.Demo.Sine"), from, DateTime.Now.AddMinutes(1), 100, false));
                var values = Values(answer["Data"].ToObject<List<Serie>>(), "Sine");
                Assert.True(values.Count >= 3, answer.ToString());
                Assert.All(values, v => Assert.IsType<double>(v));
                var count = run.Post("dataService/webapi/HDA/Count", new JArray(new JArray("Tag.Demo.Sine"), from, DateTime.Now.AddMinutes(1)));
                Assert.True(count.SelectToken("$..Data").Value<long>() >= 3, count.ToString());
            }
        }

        /// <summary>
        /// The database goes away (a relay the test takes down): the module keeps taking values,
        /// they spill to the offline files (QueryCachefile reads them), and once the database is
        /// back they are replayed into it.
        /// </summary>
        [Fact]
        public void InfluxDB_DatabaseDown_PointsSpillToOfflineFiles_AndAreRecovered()
        {
            using (var relay = new Relay(8086))
            using (var run = HDARun.Start((r, json) => json["DataSources"][0]["DatabaseConfig"]["Config"]["ServerName"] = $"http://127.0.0.1:{relay.Port}"))
            {
                var from = DateTime.Now.AddMinutes(-1);
                Assert.True(HDARun.WaitFor(() => Values(QueryDb(run, new List<string> { "Tag.Demo.Sine" }), "Sine").Count > 0), "stored while up");
                relay.Down();
                var count = run.Tag("Tag.Demo.Count");
                for (long i = 1; i <= 3; i++)
                {
                    count.UpdateTagValue(i, 192, DateTime.Now, "test");
                    Thread.Sleep(20);
                }
                Assert.True(HDARun.WaitFor(() => Values(Series(run.Command.QueryCachefile(Count, from, DateTime.Now.AddMinutes(1), 100)), "Count").Count == 3),
                    "offline file holds the values");
                Assert.NotEmpty(Directory.GetFiles(Path.Combine(run.Dir, "Caches"), "TagServer_*", SearchOption.AllDirectories));

                relay.Up();
                Assert.True(HDARun.WaitFor(() => Values(QueryDb(run, Count), "Count").Count == 3, 30000), "recovered into InfluxDB");
                Assert.Equal(new object[] { 1L, 2L, 3L }, Values(QueryDb(run, Count), "Count").ToArray());
            }
        }

        /// <summary>
        /// Database creation and retention: with AutoEnabled the module creates the database and
        /// its policy (ExpirationTime days) and stores and queries in it; the aggregation job creates
        /// the configured policy and continuous query. Then the memory/database merge: a value still
        /// in memory (QueryMemory) comes back with the stored ones from QueryToSER.
        /// </summary>
        [Fact]
        public void InfluxDB_DatabaseAndRetentionPolicyCreated_AndMemoryMergedWithDatabase()
        {
            using (var run = HDARun.Start((r, json) =>
            {
                var strategies = json["DataSources"][0]["DatabaseConfig"]["DatabaseStrategies"];
                strategies["AutoEnabled"] = true;
                strategies["RpName"] = "rp_hda";
                strategies["ExpirationTime"] = 2;
                strategies["CacheTime"] = 3;
                var db = json["DataSources"][0]["DatabaseConfig"].DeepClone();
                json["DataAggregationSource"] = JObject.FromObject(new
                {
                    RetentionPolicyConfigs = new[] { new { Name = "rp_30d", RetentionPolicyConfig = new { Name = "rp_30d", Duration = 30 } } },
                    DataAggregations = new[] { new { Name = "a1", QueryRuleConfig = new { Name = "cq_sine", RetentionPolicyName = "rp_30d",
                        SourceMearsuremnt = "TagRecord_FLOAT", DestinationMearsuremnt = "TagRecord_FLOAT_1m", StatisticsInterval = "1m",
                        AggregateEnum = new[] { "MEAN" }, Path = new[] { "Tag.Demo.Sine" }, DesDbConfig = db } } }
                });
            }))
            {
                Assert.Contains(run.DbName, HDARun.InfluxQuery("SHOW DATABASES"));
                Assert.Contains("[\"rp_hda\",\"48h0m0s\"", HDARun.InfluxQuery("SHOW RETENTION POLICIES ON " + run.DbName));
                Assert.True(HDARun.WaitFor(() => HDARun.InfluxQuery("SHOW CONTINUOUS QUERIES").Contains("INTO " + run.DbName + ".rp_30d.TagRecord_FLOAT_1m")),
                    "aggregation job creates the continuous query");
                Assert.Contains("[\"rp_30d\",\"720h0m0s\"", HDARun.InfluxQuery("SHOW RETENTION POLICIES ON " + run.DbName));
                Assert.True(HDARun.WaitFor(() => HDARun.InfluxQuery("SELECT count(*) FROM rp_hda.TagRecord_FLOAT", run.DbName).Contains("TagRecord_FLOAT")), "stored in rp_hda");

                var from = DateTime.Now.AddMinutes(-1);
                var count = run.Tag("Tag.Demo.Count");
                count.UpdateTagValue(1L, 192, DateTime.Now, "test");
                Assert.True(HDARun.WaitFor(() => Values(Series(run.Command.QueryToSER(Count, from, DateTime.Now.AddMinutes(1), 100)), "Count").Count == 1
                    && !Values(Series(run.Command.QueryMemory(Count, from, DateTime.Now.AddMinutes(1), 100)), "Count").Any()), "first value leaves memory for the database");
                count.UpdateTagValue(2L, 192, DateTime.Now, "test");
                Assert.Equal(new object[] { 2L }, Values(Series(run.Command.QueryMemory(Count, from, DateTime.Now.AddMinutes(1), 100)), "Count").ToArray());
                Assert.Equal(new object[] { 1L, 2L }, Values(Series(run.Command.QueryToSER(Count, from, DateTime.Now.AddMinutes(1), 100)), "Count").ToArray());
                // Newest first, one a page: the second page is the stored value.
                Assert.Equal(new object[] { 1L }, Values(Series(run.Command.QueryToSERByOffset(Count, from, DateTime.Now.AddMinutes(1), 1, 1, true)), "Count").ToArray());
            }
        }

        /// <summary>
        /// The disk-limit rule with the ceiling below the disk's use: PauseStorage keeps values in
        /// memory and out of the database; DeleteOldData drops the older half of the database's
        /// shards at start (four weekly shards here: the oldest goes, the newest stay).
        /// </summary>
        [Fact]
        public void InfluxDB_DiskLimitRule_PausesStorageOrDeletesOldData()
        {
            void Ceiling(JObject json, int mode)
            {
                var limit = json["DataSources"][0]["DatabaseConfig"]["DatabaseStrategies"]["DiskSpaceLimit"];
                limit["StorageMode"] = mode;
                limit["CeilingPercent"] = 1;
            }
            using (var run = HDARun.Start((r, json) => Ceiling(json, 1)))
            {
                var from = DateTime.Now.AddMinutes(-1);
                // The buffer written before the first check may still be replayed from its file; after
                // that nothing more reaches the database while the simulator goes on.
                Thread.Sleep(3000);
                var stored = Values(QueryDb(run, new List<string> { "Tag.Demo.Sine" }), "Sine").Count;
                Thread.Sleep(2000);
                Assert.True(stored == Values(QueryDb(run, new List<string> { "Tag.Demo.Sine" }), "Sine").Count, TestDbLog.Text);
                Assert.True(HDARun.WaitFor(() => Values(Series(run.Command.QueryMemory(new List<string> { "Tag.Demo.Sine" }, from, DateTime.Now.AddMinutes(1), 1000)), "Sine").Any()),
                    "values still taken into memory");
            }

            using (var run = HDARun.Start((r, json) =>
            {
                Ceiling(json, 0);
                HDARun.InfluxQuery("CREATE DATABASE " + r.DbName);
                var lines = string.Join("\n", new[] { 30, 20, 10, 0 }.Select(days =>
                    $"TagRecord_INT,Name=Old{days},ParentPath=Tag.Demo Value={days}i,QualityStamp=192i {new DateTimeOffset(DateTime.UtcNow.AddDays(-days).AddMinutes(-1)).ToUnixTimeMilliseconds()}"));
                using (var http = new System.Net.Http.HttpClient())
                    Assert.True(http.PostAsync($"{HDARun.Influx}/write?db={r.DbName}&precision=ms", new System.Net.Http.StringContent(lines)).Result.IsSuccessStatusCode);
            }))
            {
                Assert.True(HDARun.WaitFor(() => !HDARun.InfluxQuery("SELECT * FROM TagRecord_INT", run.DbName).Contains("Old30")), "oldest shards dropped");
                var left = HDARun.InfluxQuery("SELECT * FROM TagRecord_INT", run.DbName);
                Assert.Contains("Old10", left);
                Assert.Contains("Old0", left);
                Assert.True(HDARun.WaitFor(() => Values(QueryDb(run, new List<string> { "Tag.Demo.Sine" }), "Sine").Count > 0), "storing goes on");
            }
        }

        /// <summary>
        /// The module's state query gives the state records of the asked time range only.
        /// </summary>
        [Fact]
        public void InfluxDB_StateQueryReturnsTheStatesOfTheTimeRange()
        {
            using (var run = HDARun.Start((r, json) =>
            {
                HDARun.InfluxQuery("CREATE DATABASE " + r.DbName);
                var lines = string.Join("\n", new[] { ("Old", 120), ("New", 1) }.Select(s =>
                    $"StateRecord,Name={s.Item1},ParentPath=Tag.Demo Value=\"1\" {new DateTimeOffset(DateTime.UtcNow.AddMinutes(-s.Item2)).ToUnixTimeMilliseconds()}"));
                using (var http = new System.Net.Http.HttpClient())
                    Assert.True(http.PostAsync($"{HDARun.Influx}/write?db={r.DbName}&precision=ms", new System.Net.Http.StringContent(lines)).Result.IsSuccessStatusCode);
            }))
            {
                var states = (List<ZALVIRIO.SCADA.HDA.Manager.DeviceStateData>)run.Command.QueryState(Count, DateTime.Now.AddMinutes(-10), DateTime.Now.AddMinutes(1), 0).Data;
                Assert.Equal(new[] { "New" }, states.Select(s => s.Name).ToArray());
            }
        }

        /// <summary>
        /// The same storing, and the module's history query of two tags, through TDengine's REST
        /// stand-in started as the README says, with an account of its own (its password
        /// DES-encrypted in the .scfg, as HDAServer.Load reads it).
        /// </summary>
        [Fact]
        public void TDengine_TwoTagsAreStored_AndWebApiHistoryQueryReturnsThem()
        {
            var port = HDARun.FreePort();
            using var server = Process.Start(new ProcessStartInfo("dotnet", $"TDengine.dll 127.0.0.1 {port} scada secret") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true });
            try
            {
                Assert.StartsWith("TDengine REST stand-in", server.StandardOutput.ReadLine());
                using var run = HDARun.Start((r, json) =>
                {
                    var db = json["DataSources"][0]["DatabaseConfig"];
                    db["ClientProviderString"] = "ZALVIRIO.SCADA.TDengine.TDengineClient,ZALVIRIO.SCADA.TDengine.dll";
                    db["ConfigProviderString"] = "ZALVIRIO.SCADA.TDengine.Entities.TDengineConnectionConfig,ZALVIRIO.SCADA.TDengine.dll";
                    db["Config"] = JObject.FromObject(new { ServerName = $"http://127.0.0.1:{port}", DatabaseName = "scada", UserName = "scada",
                        Password = ZALVIRIO.SCADA.HDA.Common.SafetyHelper.DesEncrypt("secret") });
                });
                var from = DateTime.Now.AddMinutes(-1);
                run.Tag("Tag.Demo.Count").UpdateTagValue(5L, 192, DateTime.Now, "test");
                run.Tag("Tag.Demo.Demo").UpdateTagValue(7L, 192, DateTime.Now, "test");
                Assert.True(HDARun.WaitFor(() => Values(QueryDb(run, new List<string> { "Tag.Demo.Sine" }), "Sine").Count >= 3
                    && Values(QueryDb(run, Count), "Count").Count == 1), "values reach TDengine");
                // A tag named like its group is found under its own parent path.
                Assert.Equal(new object[] { 7L }, Values(QueryDb(run, new List<string> { "Tag.Demo.Demo" }), "Demo").ToArray());
                var series = Series(run.Command.QueryToSER(new List<string> { "Tag.Demo.Sine", "Tag.Demo.Count" }, from, DateTime.Now.AddMinutes(1), 100));
                Assert.True(Values(series, "Sine").Count >= 3);
                Assert.Equal(new object[] { 5L }, Values(series, "Count").ToArray());
            }
            finally
            {
                server.Kill();
            }
        }
    }
}
