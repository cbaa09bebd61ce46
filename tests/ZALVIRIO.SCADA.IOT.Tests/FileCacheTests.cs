using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;
using ZALVIRIO.SCADA.Cache;
using ZALVIRIO.SCADA.Cache.Cfg;
using ZALVIRIO.SCADA.Cache.Enum;

namespace ZALVIRIO.SCADA.IOT.Tests
{
    public class FileCacheTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "filecache-" + Guid.NewGuid().ToString("N"));

        public class Point
        {
            public string Id { get; set; }
            public int Value { get; set; }
        }

        public void Dispose()
        {
            try { Directory.Delete(_dir, true); } catch { }
        }

        // The client runs these passes itself once a minute; the tests run one pass directly.
        private static void RunPass(FileCacheClient client, string method) =>
            typeof(FileCacheClient).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(client, null);

        private static string HourDir(FileCacheClient client, string key, DateTime t) =>
            Path.Combine(client.RootFilePath, key, t.Year.ToString(), t.Month.ToString(), t.Day.ToString(), t.Hour.ToString());

        private static string Plant(FileCacheClient client, string key, DateTime t, int index, int bytes)
        {
            var dir = HourDir(client, key, t);
            Directory.CreateDirectory(dir);
            var file = Path.Combine(dir, key + t.ToString("yyMMddHH") + "_" + index + ".smsg").Replace("\\", "/");
            File.WriteAllText(file, new string('x', bytes));
            return file;
        }

        [Fact]
        public void CreateAddReadBackAndConsume()
        {
            var module = "Cache" + Guid.NewGuid().ToString("N");
            var client = FileCacheManager.CreateFileCacheClient(module, "Proj", _dir);
            try
            {
                Assert.Same(client, FileCacheManager.GetFileCacheClient(module));
                client.CreateCache(new CacheConfig { Key = "up", CacheType = CacheType.List, IntervalType = IntervalType.Hour, OverTime = 2 });
                Assert.False(client.Next("up"));
                Assert.Throws<Exception>(() => client.AddCacheData("nokey", new Point()));

                for (var i = 1; i <= 3; i++)
                    client.AddCacheData("up", new Point { Id = "p" + i, Value = i });

                Assert.True(Wait(() => client.Next("up") && client.LoadCacheList<Point>(client.GetValidFiles("up").Single()).Count == 3));
                var file = client.GetValidFiles("up").Single();
                Assert.Matches("up[0-9]{8}_0\\.smsg$", file);
                Assert.Equal(new[] { 1, 2, 3 }, client.LoadCacheList<Point>(file).Select(p => p.Value));

                // The index is on disk: another client of the same module and project sees the key.
                using (var reopened = new FileCacheClient(module, "Proj", _dir))
                    Assert.True(reopened.Exists("up"));

                client.DelCacheFile(file);
                Assert.False(client.Next("up"));
            }
            finally
            {
                client.Dispose();
            }
        }

        [Fact]
        public void Cleanup_RemovesFilesPastOverTime_AndOneFilePerPassOverSize()
        {
            using var client = new FileCacheClient("Cleanup", "Proj", _dir);
            var now = DateTime.Now;

            client.CreateCache(new CacheConfig { Key = "age", CacheType = CacheType.List, IntervalType = IntervalType.Hour, OverTime = 1 });
            var old = Plant(client, "age", now.AddHours(-3), 0, 10);
            var fresh = Plant(client, "age", now, 0, 10);
            RunPass(client, "ClearOvertimeCacheFiles");
            Assert.False(File.Exists(old));
            Assert.True(File.Exists(fresh));
            client.ClearEmptyDir();
            Assert.False(Directory.Exists(HourDir(client, "age", now.AddHours(-3))));

            // CacheSize is in KB: two 2 KB files exceed 3 KB, and a pass deletes only the first.
            client.CreateCache(new CacheConfig { Key = "size", CacheType = CacheType.List, IntervalType = IntervalType.Hour, OverTime = 2, CacheSize = 3 });
            var first = Plant(client, "size", now, 0, 2048);
            var second = Plant(client, "size", now, 1, 2048);
            RunPass(client, "ClearCache");
            Assert.False(File.Exists(first));
            Assert.True(File.Exists(second));
            RunPass(client, "ClearCache");
            Assert.True(File.Exists(second));
        }

        [Fact]
        public void MinuteKey_FindsFilesOfTheCurrentHour()
        {
            using var client = new FileCacheClient("Window", "Proj", _dir);
            var now = DateTime.Now;
            client.CreateCache(new CacheConfig { Key = "min", CacheType = CacheType.List, IntervalType = IntervalType.Minute, OverTime = 5 });
            var dir = HourDir(client, "min", now);
            Directory.CreateDirectory(dir);
            var file = Path.Combine(dir, "min" + now.ToString("yyMMddHHmm") + "_0.smsg").Replace("\\", "/");
            File.WriteAllText(file, "{}");

            Assert.True(client.Next("min"));
            Assert.Equal(new[] { file }, client.GetValidFiles("min"));
        }

        private static bool Wait(Func<bool> condition, int ms = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                try { if (condition()) return true; } catch (IOException) { }
                System.Threading.Thread.Sleep(100);
            }
            return condition();
        }
    }
}
