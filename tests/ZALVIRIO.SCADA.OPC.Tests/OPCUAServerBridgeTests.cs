using System;
using System.Linq;
using Opc.Ua;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.DataService;
using ZALVIRIO.SCADA.DataService.OPCUAServer;
using ZALVIRIO.SCADA.IO.OPCUA;
using static ZALVIRIO.SCADA.OPC.Tests.OpcFixture;

namespace ZALVIRIO.SCADA.OPC.Tests
{
    /// <summary>
    /// The OPC UA server bridge (091) as a module beside DataService: the DataService OPC UA link
    /// connects to it on 127.0.0.1:7678, sends its config and gets "OK"; its value batches update
    /// the bridge's nodes, and a node an OPC UA client writes comes back to the tag.
    /// </summary>
    public class OPCUAServerBridgeTests
    {
        [Fact]
        public void LinkConfigBuildsNodes_DataUpdatesThem_ClientWritesComeBackToTags()
        {
            Assert.True(WaitPortFree(7678, 60000), "127.0.0.1:7678 is free");
            var uaPort = FreePort();
            using var helper = FakeHelperProcess();
            IProject project = null;
            var client = new OpcUaClient();
            try
            {
                project = StartProject(json => json["DataLinks"][0]["LinkConfig"]["Port"] = uaPort, "Bridge.sproj", "DataService.scfg");
                var channel = (OPCUAServerChannel)((GroupLink)project.Objects["DataService.OPCUALink"]).Channel;
                Assert.True(WaitFor(() => channel.ServerHasReceiveAddr, 15000), "the bridge answers the config with OK");

                // The bridge serves the link's items as nodes "link.item". The link first replays the
                // values it cached before it connected; a value set before that replay lands would be
                // overwritten by it, so the test waits for both nodes to hold their first value.
                var nodes = new[] { "ns=2;s=OPCUALink.Counter", "ns=2;s=OPCUALink.Level" };
                Assert.True(WaitFor(() => { client.ConnectServer($"opc.tcp://127.0.0.1:{uaPort}"); return client.Connected; }));
                Assert.True(WaitFor(() => client.ReadNodes(nodes).All(v => StatusCode.IsGood(v.StatusCode))), "the cached start values reach the nodes");
                var counter = (ITag)project.Objects["Tag.Demo.Counter"];
                var level = (ITag)project.Objects["Tag.Demo.Level"];
                counter.Value = 5.0;
                level.Value = 7.5;
                string seen = null;
                Assert.True(WaitFor(() =>
                {
                    if (!client.Connected)
                        client.ConnectServer($"opc.tcp://127.0.0.1:{uaPort}");
                    var values = client.ReadNodes(nodes);
                    seen = $"{values[0].Value} {values[1].Value} {values[0].StatusCode}";
                    return Equals(values[0].Value, 5.0) && Equals(values[1].Value, 7.5) && StatusCode.IsGood(values[0].StatusCode);
                }), "data batches update the nodes: " + seen);

                // A client's write goes back to the tag; the read-only item's node refuses writes.
                Assert.True(client.WriteNodes(new[] { "ns=2;s=OPCUALink.Counter" }, new object[] { 11.0 }));
                Assert.True(WaitFor(() => Convert.ToDouble(counter.Value) == 11));
                Assert.False(client.WriteNodes(new[] { "ns=2;s=OPCUALink.Level" }, new object[] { 1.0 }));
                Assert.Equal(7.5, Convert.ToDouble(level.Value));
            }
            finally
            {
                client.Disconnect();
                project?.Stop();
                try { helper.Kill(); } catch { }
            }
        }
    }
}
