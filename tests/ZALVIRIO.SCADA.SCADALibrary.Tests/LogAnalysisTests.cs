using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using SCADA.LogAnalysis;
using Xunit;

namespace ZALVIRIO.SCADA.SCADALibrary.Tests
{
    /// <summary>
    /// 047's log capture: a resolver read against one log file after another, and a folder watcher
    /// whose handler fails once.
    /// </summary>
    public class LogAnalysisTests
    {
        [Fact]
        public void ResolverReadsTheWholeOfALaterLongerFile()
        {
            var resolver = new FixedHeaderResolver<string>("Value", "V=", 3);

            resolver.Body = new[] { "start", "V=123" };
            Assert.Equal("123", resolver.ResolveLast());

            resolver.Body = new[] { "start", "line", "line", "V=456" };
            Assert.Equal("456", resolver.ResolveLast());

            // A fixed location: three characters from index 2 of line 1.
            var located = new FixedLocationReslover<string>("Lot", 3, 1, 2) { Body = new[] { "start", "IDLOT9" } };
            Assert.Equal("LOT", located.ResolveFirst());
        }

        [Fact]
        public void ChangeWatcherKeepsReportingAfterAHandlerFails()
        {
            var dir = Path.Combine(Path.GetTempPath(), "scada047-log-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var first = Path.Combine(dir, "a.log");
                var second = Path.Combine(dir, "b.log");
                File.WriteAllText(first, "");
                File.WriteAllText(second, "");

                var seen = new BlockingCollection<string>();
                using var watcher = new FileChangeWatcher(dir, "*.log");
                watcher.LogCaptrued += (s, e) =>
                {
                    seen.Add(e.Name);
                    if (e.Name == "a.log") throw new IOException("file is locked by its writer");
                };

                File.AppendAllText(first, "line 1\n");
                Assert.True(seen.TryTake(out var name, TimeSpan.FromSeconds(10)));
                Assert.Equal("a.log", name);

                File.AppendAllText(second, "line 1\n");
                Assert.True(seen.TryTake(out name, TimeSpan.FromSeconds(10)), "no capture after the failed one");
                Assert.Equal("b.log", name);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
