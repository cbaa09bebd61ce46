using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.DataService.OPCUAServer;

namespace ZALVIRIO.SCADA.DataService.Tests
{
    /// <summary>
    /// The OPC UA server link: it sends its link config to the helper on 127.0.0.1:7678, and after
    /// the helper's "OK" the tag values in batches; values the helper sends back write the tags.
    /// The listener port (7678) is fixed by the link.
    /// </summary>
    [Collection("DataService")]
    public class OPCUAServerLinkTests
    {
        private readonly DataServiceFixture _fx;

        public OPCUAServerLinkTests(DataServiceFixture fx)
        {
            _fx = fx;
        }

        [Fact]
        public void ConfigThenDataBatchesAndValuesBack()
        {
            JObject config = null;
            Assert.True(DataServiceFixture.WaitFor(() =>
            {
                var message = _fx.OpcUaMessages.FirstOrDefault(m => m["MELLARIAOpcUaServerConfig"] != null);
                config = message == null ? null : JObject.Parse(message["MELLARIAOpcUaServerConfig"].Value<string>());
                return config != null;
            }), "the link sends its config");
            Assert.Equal("OPCUALink", config["Name"].Value<string>());
            Assert.Equal("Tag.Demo.Counter", config["Items"][0]["FullTagPath"].Value<string>());

            var tag = (ITag)_fx.Project.Objects["Tag.Demo.Counter"];
            Assert.True(DataServiceFixture.WaitFor(() =>
            {
                tag.Value = 5.0;
                return _fx.OpcUaMessages.Where(m => m["MELLARIAOpcUaServerDatas"] != null)
                    .SelectMany(m => JArray.Parse(m["MELLARIAOpcUaServerDatas"].Value<string>()))
                    .Any(v => v["Key"].Value<string>() == "OPCUALink.Counter" && v["Value"].Value<double>() == 5.0);
            }), "the link sends the value batch");

            // Keys go both ways without the "DataService." of the item's full name.
            var values = new JArray { new JObject { ["Key"] = "OPCUALink.Counter", ["Value"] = "11" } };
            _fx.OpcUaSession.Send(new JObject { ["MELLARIAOpcUaServerDatas"] = values.ToString() }.ToString());
            Assert.True(DataServiceFixture.WaitFor(() => Convert.ToDouble(tag.Value) == 11));
        }

        [Fact]
        public void CacheReplay_CallerTurnedAwayWhileOneRuns_LeavesItMarkedRunning()
        {
            var client = ((OPCUAServerChannel)((GroupLink)_fx.Project.Objects["DataService.OPCUALink"]).Channel).SendClient;
            var running = typeof(SendClient).GetField("_countLock", BindingFlags.NonPublic | BindingFlags.Instance);
            // As while another caller replays the cache.
            running.SetValue(client, 1);
            try
            {
                client.LoadCacheMsg();
                Assert.Equal(1, running.GetValue(client));
            }
            finally
            {
                running.SetValue(client, 0);
            }
        }
    }
}
