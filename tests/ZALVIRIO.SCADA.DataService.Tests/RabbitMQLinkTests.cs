using System;
using System.Text;
using RabbitMQ.Client;
using Xunit;
using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.DataService.Tests
{
    /// <summary>
    /// The RabbitMQ link against the Debian rabbitmq-server on 127.0.0.1:5672 (.ci/run starts it):
    /// a tag change is published to the item's queue SendTopic.FullName, and a message on
    /// ReceiveTopic.FullName writes the tag.
    /// </summary>
    [Collection("DataService")]
    public class RabbitMQLinkTests
    {
        private readonly DataServiceFixture _fx;

        public RabbitMQLinkTests(DataServiceFixture fx)
        {
            _fx = fx;
        }

        [Fact]
        public void TagChangeIsPublishedAndQueueMessageWritesTheTag()
        {
            var tag = (ITag)_fx.Project.Objects["Tag.Demo.Pressure"];
            var sendQueue = _fx.RabbitSendTopic + ".DataService.RabbitMQLink.Pressure";
            var receiveQueue = _fx.RabbitReceiveTopic + ".DataService.RabbitMQLink.Pressure";
            var factory = new ConnectionFactory { HostName = "127.0.0.1", Port = 5672, UserName = "guest", Password = "guest" };
            using var connection = factory.CreateConnection();
            using var channel = connection.CreateModel();

            // The link declares its queues once connected.
            Assert.True(DataServiceFixture.WaitFor(() =>
            {
                try { channel.QueueDeclarePassive(receiveQueue); return true; }
                catch { return false; }
            }, 15000), "the link declares " + receiveQueue);
            using var check = connection.CreateModel();

            string body = null;
            Assert.True(DataServiceFixture.WaitFor(() =>
            {
                tag.Value = 6.5;
                var got = check.BasicGet(sendQueue, true);
                if (got != null)
                    body = Encoding.UTF8.GetString(got.Body);
                return body == "6.5";
            }), "last body " + body);

            channel.BasicPublish("", receiveQueue, false, null, Encoding.UTF8.GetBytes("9"));
            Assert.True(DataServiceFixture.WaitFor(() => Convert.ToDouble(tag.Value) == 9));
            check.QueueDelete(sendQueue);
        }
    }
}
