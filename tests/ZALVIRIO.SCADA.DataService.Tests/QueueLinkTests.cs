using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using EQueue.Protocols;
using Newtonsoft.Json.Linq;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Queue.Clients;

namespace ZALVIRIO.SCADA.DataService.Tests
{
    /// <summary>
    /// The queue link through the EQueue stand-in (topics kept in this process): a tag change is
    /// sent as a JSON ValueItem on SendTopic.FullName, and a message from another producer on
    /// ReceiveTopic.FullName writes the tag.
    /// </summary>
    [Collection("DataService")]
    public class QueueLinkTests
    {
        private readonly DataServiceFixture _fx;

        public QueueLinkTests(DataServiceFixture fx)
        {
            _fx = fx;
        }

        [Fact]
        public void TagChangeGoesOutAndPeerMessageComesIn()
        {
            var tag = (ITag)_fx.Project.Objects["Tag.Demo.Flow"];
            var peer = new Consumer("PeerGroup", new ConsumerSetting { ClusterName = "TestCluster", ConsumeFromWhere = ConsumeFromWhere.FirstOffset }, "Peer").Start();
            peer.Subscribe("MELLARIA.DataService.QueueLink.Flow");

            // The link sends once its connection check (after 5 s) reports the producer connected.
            var received = new List<JObject>();
            Assert.True(DataServiceFixture.WaitFor(() =>
            {
                tag.Value = 3.5 + received.Count % 2;
                received.AddRange(peer.PullMessages(10, 200, CancellationToken.None).Select(m => JObject.Parse(Encoding.UTF8.GetString(m.Body))));
                return received.Any(v => v["Key"].Value<string>() == "MELLARIA.DataService.QueueLink.Flow");
            }, 15000));

            var producer = new Producer(new ProducerSetting { ClusterName = "TestCluster" }, "Peer").Start();
            var body = new JObject { ["Key"] = "DefaultTopic.DataService.QueueLink.Flow", ["Value"] = "8" }.ToString();
            producer.SendOneway(new Message("DefaultTopic.DataService.QueueLink.Flow", 100, Encoding.UTF8.GetBytes(body), DateTime.Now), "");
            Assert.True(DataServiceFixture.WaitFor(() => Convert.ToDouble(tag.Value) == 8));
        }
    }
}
