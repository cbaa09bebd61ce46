using System;
using Newtonsoft.Json.Linq;
using Opc.Ua;
using Opc.Ua.Server;
using Xunit;
using ZALVIRIO.SCADA.Tests;
using static ZALVIRIO.SCADA.OPC.Tests.OpcFixture;

namespace ZALVIRIO.SCADA.OPC.Tests
{
    /// <summary>
    /// The OPC UA driver (083 OpcUaDevice through its OpcUaClient) in a project loaded as the runner
    /// loads it, against a stand-in OPC UA server holding a few nodes.
    /// </summary>
    public sealed class OpcUaDriverTests : IDisposable
    {
        private const string DeviceClass = "ZALVIRIO.SCADA.IO.OPCUA.OpcUaDevice,ZALVIRIO.SCADA.IO.OPCUA.dll";
        private readonly int _port = FreePort();
        private readonly StandardServer _server = new StandardServer();
        private readonly BaseDataVariableState _temp;
        private readonly BaseDataVariableState _setpoint;
        private readonly BaseDataVariableState _mode;
        private readonly BaseDataVariableState _text;

        public OpcUaDriverTests()
        {
            var nodes = new CustomNodeManager2(_server, "urn:test");
            _temp = Node(nodes, "ns=2;s=Temp", 21.5);
            _setpoint = Node(nodes, "ns=2;s=Setpoint", 0);
            Node(nodes, "ns=2;s=Arr", new[] { 4, 5, 6 });
            _mode = Node(nodes, "ns=2;s=Mode", (byte)0);
            _text = Node(nodes, "ns=2;s=Text", "");
            _server.AddNodeManager(nodes);
            _server.Start($"opc.tcp://localhost:{_port}");
        }

        private BaseDataVariableState Node(CustomNodeManager2 nodes, string id, object value)
        {
            var node = new BaseDataVariableState
            {
                NodeId = new NodeId(id), DisplayName = id, Value = value, StatusCode = StatusCodes.Good,
                DataType = TypeInfo.Construct(value).BuiltInType
            };
            nodes.AddPredefinedNode(_server.DefaultSystemContext, node);
            return node;
        }

        private static void Set(BaseDataVariableState node, object value)
        {
            node.Value = value;
            node.Timestamp = DateTime.UtcNow;
            node.ClearChangeMasks(null, false);
        }

        private JObject Device(string updateType, params JObject[] tags) => DriverProjectFixture.Device(DeviceClass, "OPCUA", "Ua1", new JObject
        {
            ["ClassType"] = "ZALVIRIO.SCADA.IO.OPCUA.OpcUAConfig,ZALVIRIO.SCADA.IO.OPCUA.dll",
            ["ServerHost"] = "127.0.0.1",
            ["Port"] = _port.ToString(),
            ["LoginMode"] = 0,
            ["UseSecurity"] = false,
            ["UpdateType"] = updateType
        }, VirtualChannel(), tags);

        [Fact]
        public void CyclicReads_ArrayElement_WritesByTheNodeType()
        {
            var project = Start(Device("Poll",
                IoTag("Temp", "DoubleIOTag", "ns=2;s=Temp", "Double", "ReadOnly"),
                IoTag("A1", "Int32IOTag", "ns=2;s=Arr[1]", "Int32", "ReadOnly"),
                IoTag("Sp", "Int32IOTag", "ns=2;s=Setpoint", "Int32")), "IO.sproj");
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => Convert.ToDouble(io.ReadIOTag("IO.Ua1.Temp")) == 21.5 && Convert.ToInt32(io.ReadIOTag("IO.Ua1.A1")) == 5),
                    $"{io.ReadIOTag("IO.Ua1.Temp")} {io.ReadIOTag("IO.Ua1.A1")}");
                Assert.Equal(1, Quality(project, "IO.Ua1.Temp"));
                Set(_temp, 30.25);
                Assert.True(WaitFor(() => Convert.ToDouble(io.ReadIOTag("IO.Ua1.Temp")) == 30.25));

                Assert.True(io.WriteIOTag("IO.Ua1.Sp", 42));
                // The node keeps its own type (Int32), read from its Value attribute.
                Assert.True(WaitFor(() => Equals(_setpoint.Value, 42)), $"{_setpoint.Value} ({_setpoint.Value?.GetType()})");
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void Write_ByteNode_KeepsTheByteType()
        {
            var project = Start(Device("Poll", IoTag("Mode", "Int32IOTag", "ns=2;s=Mode", "Int32")), "IO.sproj");
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => Quality(project, "IO.Ua1.Mode") == 1), $"{Quality(project, "IO.Ua1.Mode")}");
                Assert.True(io.WriteIOTag("IO.Ua1.Mode", 7));
                Assert.True(WaitFor(() => Equals(_mode.Value, (byte)7)), $"{_mode.Value} ({_mode.Value?.GetType()})");
            }
            finally
            {
                project.Stop();
            }
        }

        [Theory]
        [InlineData("Unicode")]
        [InlineData("GB2312")]
        public void Write_StringInAStringFormatThatHoldsIt_ReachesTheNodeUnchanged(string stringFormat)
        {
            var device = Device("Poll", IoTag("Text", "StringIOTag", "ns=2;s=Text", "String"));
            device["ProtocolConfig"]["StringFormat"] = stringFormat;
            var project = Start(device, "IO.sproj");
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => Quality(project, "IO.Ua1.Text") == 1), $"{Quality(project, "IO.Ua1.Text")}");
                Assert.True(io.WriteIOTag("IO.Ua1.Text", "温度 OK"));
                Assert.True(WaitFor(() => Equals(_text.Value, "温度 OK")), $"{_text.Value}");
            }
            finally
            {
                project.Stop();
            }
        }

        [Fact]
        public void Subscription_ChangesReachTheTags_BadStatusMarksTheQuality()
        {
            var project = Start(Device("Push", IoTag("Temp", "DoubleIOTag", "ns=2;s=Temp", "Double", "ReadOnly")), "IO.sproj");
            var io = Io(project);
            try
            {
                Assert.True(WaitFor(() => Convert.ToDouble(io.ReadIOTag("IO.Ua1.Temp")) == 21.5), $"{io.ReadIOTag("IO.Ua1.Temp")}");
                Set(_temp, 22.75);
                Assert.True(WaitFor(() => Convert.ToDouble(io.ReadIOTag("IO.Ua1.Temp")) == 22.75));
                _temp.StatusCode = StatusCodes.BadCommunicationError;
                Set(_temp, 23.0);
                Assert.True(WaitFor(() => Quality(project, "IO.Ua1.Temp") != 1), $"{Quality(project, "IO.Ua1.Temp")}");
            }
            finally
            {
                project.Stop();
            }
        }

        public void Dispose() => _server.Dispose();
    }
}
