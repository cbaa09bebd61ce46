using System.IO;
using System.Linq;
using MQTTnet;
using MQTTnet.Server;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.DataService.Tests
{
    /// <summary>
    /// The MQTT link against the broker of the fixture: tag changes go out on the item's topic with
    /// the template's payload, and messages on a subscribed topic write the tag.
    /// </summary>
    [Collection("DataService")]
    public class MqttLinkTests
    {
        private readonly DataServiceFixture _fx;

        public MqttLinkTests(DataServiceFixture fx)
        {
            _fx = fx;
        }

        private ITag Tag(string path) => (ITag)_fx.Project.Objects[path];

        [Fact]
        public void TagChangeIsPublishedOnTheTemplateTopicWithTheTemplatePayload()
        {
            Assert.True(DataServiceFixture.WaitFor(() => Tag("Tag.Demo.MqttOnline").Value is true), "the link writes its status tag");
            Tag("Tag.Demo.Temp").Value = 21.5;

            // Topic template "plant/#Name#" takes the item's Name; the message template fills
            // $value$, $key$ and the object path $Tag.Demo.Limit#Value$.
            JObject payload = null;
            Assert.True(DataServiceFixture.WaitFor(() =>
            {
                payload = _fx.Published.Where(m => m.Topic == "plant/Temp").Select(m => JObject.Parse(m.Payload))
                    .FirstOrDefault(p => p["v"].Value<double>() == 21.5);
                return payload != null;
            }), "published: " + string.Join(" | ", _fx.Published.Select(m => m.Topic + " " + m.Payload)));
            Assert.Equal("Tag.Demo.Temp", payload["k"].Value<string>());
            Assert.Equal(100, payload["limit"].Value<double>());
        }

        [Fact]
        public void TopicTemplateWithATagVariableTakesTheBoundTag()
        {
            Assert.True(DataServiceFixture.WaitFor(() => Tag("Tag.Demo.MqttOnline").Value is true));
            Tag("Tag.Demo.Temp").Value = 22.75;

            // Topic template "bytag/$key$" of the item TempByKey: $key$ is its tag's full name.
            Assert.True(DataServiceFixture.WaitFor(() => _fx.Published.Any(m => m.Topic == "bytag/Tag.Demo.Temp" && double.Parse(m.Payload, System.Globalization.CultureInfo.InvariantCulture) == 22.75)),
                "published: " + string.Join(" | ", _fx.Published.Select(m => m.Topic + " " + m.Payload)));
        }

        [Fact]
        public void ValuesOfALostBrokerGoToTheDiskCacheAndOutOnReconnect()
        {
            Assert.True(DataServiceFixture.WaitFor(() => Tag("Tag.Demo.MqttOnline").Value is true));
            _fx.Broker.StopAsync().GetAwaiter().GetResult();
            try
            {
                Assert.True(DataServiceFixture.WaitFor(() => Tag("Tag.Demo.MqttOnline").Value is false));
                // Two values while offline: on reconnect the item republishes only the last one,
                // so the first can come only from the cache (BrokeDataMode 2).
                Tag("Tag.Demo.Temp").Value = 33.25;
                Tag("Tag.Demo.Temp").Value = 34.25;
                var cacheDir = Path.Combine(_fx.Project.ProjectDir, "Runtime", "MqttLink");
                Assert.True(DataServiceFixture.WaitFor(() => Directory.Exists(cacheDir) && Directory.GetFiles(cacheDir, "*.smsg").Any(f => File.ReadAllText(f).Contains("33.25"))),
                    "the cache file holds the unsent message");
            }
            finally
            {
                _fx.Broker.StartAsync().GetAwaiter().GetResult();
            }
            Assert.True(DataServiceFixture.WaitFor(() => _fx.Published.Any(m => m.Topic == "plant/Temp" && JObject.Parse(m.Payload)["v"].Value<double>() == 33.25), 15000),
                "the cached message is sent after reconnect");
        }

        [Fact]
        public void MessageOnASubscribedTopicWritesTheTag()
        {
            // Without a template the topic is the item's full name with '/' for '.'.
            Assert.True(DataServiceFixture.WaitFor(() => _fx.Subscriptions.Contains("edge1 DataService/MqttLink/Setpoint")), "the link subscribes its read-write items");
            // A read-only item is not subscribed.
            Assert.DoesNotContain(_fx.Subscriptions, s => s.EndsWith("/Temp"));

            using var client = new MqttClientFactory().CreateMqttClient();
            client.ConnectAsync(new MqttClientOptionsBuilder().WithTcpServer("127.0.0.1", _fx.MqttPort).WithClientId("platform").Build()).GetAwaiter().GetResult();
            client.PublishStringAsync("DataService/MqttLink/Setpoint", "42").GetAwaiter().GetResult();
            Assert.True(DataServiceFixture.WaitFor(() => System.Convert.ToDouble(Tag("Tag.Demo.Setpoint").Value) == 42));
            client.DisconnectAsync().GetAwaiter().GetResult();
        }
    }
}
