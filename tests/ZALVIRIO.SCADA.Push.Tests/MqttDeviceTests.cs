using System;
using System.Net;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Server;
using Newtonsoft.Json.Linq;
using Xunit;
using static ZALVIRIO.SCADA.Push.Tests.PushFixture;

namespace ZALVIRIO.SCADA.Push.Tests
{
    /// <summary>081 MqttDevice in a loaded project against an MQTTnet broker on 127.0.0.1.</summary>
    public class MqttDeviceTests
    {
        [Fact]
        public async Task PublishedTopics_LandOnTags_AndTagWrites_ArePublished()
        {
            int port = FreePort();
            var serverFactory = new MqttServerFactory();
            var options = serverFactory.CreateServerOptionsBuilder().WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback).WithDefaultEndpointPort(port).Build();
            using var server = serverFactory.CreateMqttServer(options);
            string written = null;
            server.InterceptingPublishAsync += e =>
            {
                if (e.ApplicationMessage.Topic == "plant/line1/setpoint")
                    written = e.ApplicationMessage.ConvertPayloadToString();
                return Task.CompletedTask;
            };
            // The broker takes longer than a second to accept the device.
            server.ValidatingConnectionAsync += e => e.ClientId == "machine" ? Task.CompletedTask : Task.Delay(1500);
            await server.StartAsync();
            // A retained value held by the broker reaches the tag as soon as the device subscribes.
            await server.InjectApplicationMessage(new InjectedMqttApplicationMessage(new MqttApplicationMessageBuilder()
                .WithTopic("plant/line1/temp").WithPayload("41").WithRetainFlag().Build()));

            var config = new JObject
            {
                ["ClassType"] = "ZALVIRIO.SCADA.IO.Mqtt.MqttConfig,ZALVIRIO.SCADA.IO.Mqtt.dll",
                ["ServerHost"] = "127.0.0.1",
                ["Port"] = port
            };
            var project = Start(Device("ZALVIRIO.SCADA.IO.Mqtt.MqttDevice,ZALVIRIO.SCADA.IO.Mqtt.dll", "Mqtt", "Mq1", config, VirtualChannel(),
                IoTag("Temp", "StringIOTag", "plant/line1/temp", "0", "String", "0"),
                IoTag("Any", "StringIOTag", "plant/+/state", "0", "String", "0"),
                IoTag("Setpoint", "StringIOTag", "plant/line1/setpoint", "0", "String", "0", "WriteOnly")));
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => (string)io.ReadIOTag("IO.Mq1.Temp") == "41"), $"{io.ReadIOTag("IO.Mq1.Temp")}");
                using var client = new MqttClientFactory().CreateMqttClient();
                await client.ConnectAsync(new MqttClientOptionsBuilder().WithTcpServer("127.0.0.1", port).WithClientId("machine").Build());
                Assert.True(WaitFor(() =>
                {
                    client.PublishStringAsync("plant/line1/temp", "42.5").Wait();
                    client.PublishStringAsync("plant/line2/state", "RUN").Wait();
                    return (string)io.ReadIOTag("IO.Mq1.Temp") == "42.5" && (string)io.ReadIOTag("IO.Mq1.Any") == "RUN";
                }), $"{io.ReadIOTag("IO.Mq1.Temp")} {io.ReadIOTag("IO.Mq1.Any")}");

                Assert.True(io.WriteIOTag("IO.Mq1.Setpoint", "55"));
                Assert.True(WaitFor(() => written == "55"), written);
            }
            finally
            {
                project.Stop();
                await server.StopAsync();
            }
        }
    }
}
