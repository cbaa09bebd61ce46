// Stand-in for the OPC UA server side (Opc.Ua.Server of OPCFoundation.NetStandard.Opc.Ua): node
// states held by node managers of a StandardServer. A started server is reachable in-process by
// Opc.Ua.Client.Session through its endpoint URL (port and path); no socket is opened.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Opc.Ua
{
    public abstract class NodeState
    {
        public NodeId NodeId { get; set; }
        public string BrowseName { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
    }

    public delegate ServiceResult NodeValueSimpleEventHandler(ISystemContext context, NodeState node, ref object value);

    public delegate ServiceResult GenericMethodCalledEventHandler(ISystemContext context, MethodState method,
        IList<object> inputArguments, IList<object> outputArguments);

    /// <summary>
    /// A variable node: value, status and time stamp, read/write access; ClearChangeMasks reports the
    /// current value to every monitored item on the node.
    /// </summary>
    public class BaseDataVariableState : NodeState
    {
        private readonly object _lock = new object();
        internal event Action<DataValue> Changed;

        public object Value { get; set; }
        public StatusCode StatusCode { get; set; }
        public DateTime Timestamp { get; set; } = DateTime.UtcNow;
        public BuiltInType DataType { get; set; } = BuiltInType.Variant;
        public int ValueRank { get; set; } = ValueRanks.Scalar;
        public byte AccessLevel { get; set; } = AccessLevels.CurrentReadOrWrite;
        public byte UserAccessLevel { get; set; } = AccessLevels.CurrentReadOrWrite;

        /// <summary>Called for a client's write before it is applied; a bad result refuses it.</summary>
        public NodeValueSimpleEventHandler OnSimpleWriteValue;

        internal DataValue Snapshot()
        {
            lock (_lock)
                return new DataValue(new Variant(Value), StatusCode, Timestamp, DateTime.UtcNow);
        }

        public void ClearChangeMasks(ISystemContext context, bool includeChildren)
        {
            Changed?.Invoke(Snapshot());
        }

        internal StatusCode WriteFromClient(ISystemContext context, object value)
        {
            if ((AccessLevel & AccessLevels.CurrentWrite) == 0 || (UserAccessLevel & AccessLevels.CurrentWrite) == 0)
                return StatusCodes.BadNotWritable;
            if (OnSimpleWriteValue != null)
            {
                var result = OnSimpleWriteValue(context, this, ref value);
                if (ServiceResult.IsBad(result))
                    return result.StatusCode;
            }
            lock (_lock)
            {
                Value = value;
                StatusCode = StatusCodes.Good;
                Timestamp = DateTime.UtcNow;
            }
            ClearChangeMasks(context, false);
            return StatusCodes.Good;
        }
    }

    public class MethodState : NodeState
    {
        public GenericMethodCalledEventHandler OnCallMethod;
    }
}

namespace Opc.Ua.Server
{
    /// <summary>Holds the nodes of one namespace, found by node id.</summary>
    public class CustomNodeManager2 : IDisposable
    {
        private readonly ConcurrentDictionary<NodeId, NodeState> _nodes = new ConcurrentDictionary<NodeId, NodeState>();

        public CustomNodeManager2(StandardServer server, params string[] namespaceUris)
        {
            Server = server;
            NamespaceUris = namespaceUris;
        }

        public StandardServer Server { get; }
        public IReadOnlyList<string> NamespaceUris { get; }
        public object Lock { get; } = new object();
        public IEnumerable<NodeState> PredefinedNodes => _nodes.Values;

        public void AddPredefinedNode(ISystemContext context, NodeState node) => _nodes[node.NodeId] = node;

        public bool DeleteNode(ISystemContext context, NodeId nodeId) => _nodes.TryRemove(nodeId, out _);

        public NodeState Find(NodeId nodeId) => nodeId != null && _nodes.TryGetValue(nodeId, out var node) ? node : null;

        public virtual void Dispose() => _nodes.Clear();
    }

    /// <summary>
    /// The server: its node managers and, once started, its endpoint in the in-process endpoint
    /// table the client sessions look up.
    /// </summary>
    public class StandardServer : IDisposable
    {
        private static readonly ConcurrentDictionary<string, StandardServer> Endpoints = new ConcurrentDictionary<string, StandardServer>();
        private readonly List<CustomNodeManager2> _nodeManagers = new List<CustomNodeManager2>();
        internal event Action Stopping;

        public string EndpointUrl { get; private set; }
        public bool IsRunning { get; private set; }
        public ISystemContext DefaultSystemContext { get; } = new SystemContext(null);
        public IReadOnlyList<CustomNodeManager2> NodeManagers { get { lock (_nodeManagers) return _nodeManagers.ToList(); } }

        /// <summary>Checks a session's user; the default accepts every identity.</summary>
        public virtual bool ValidateUser(IUserIdentity identity) => true;

        public void AddNodeManager(CustomNodeManager2 nodeManager)
        {
            lock (_nodeManagers) _nodeManagers.Add(nodeManager);
        }

        public void Start(string endpointUrl)
        {
            var key = EndpointKey(endpointUrl);
            if (!Endpoints.TryAdd(key, this))
                throw new ServiceResultException(StatusCodes.Bad, $"Endpoint {endpointUrl} is already in use");
            EndpointUrl = endpointUrl;
            IsRunning = true;
        }

        public void Stop()
        {
            if (!IsRunning)
                return;
            IsRunning = false;
            Endpoints.TryRemove(EndpointKey(EndpointUrl), out _);
            Stopping?.Invoke();
        }

        public void Dispose()
        {
            Stop();
            lock (_nodeManagers)
            {
                _nodeManagers.ForEach(m => m.Dispose());
                _nodeManagers.Clear();
            }
        }

        internal NodeState FindNode(NodeId nodeId)
        {
            foreach (var manager in NodeManagers)
            {
                var node = manager.Find(nodeId);
                if (node != null)
                    return node;
            }
            return null;
        }

        internal static StandardServer FindEndpoint(string endpointUrl)
        {
            return Endpoints.TryGetValue(EndpointKey(endpointUrl), out var server) ? server : null;
        }

        /// <summary>Port and path of an opc.tcp URL; the host is any name of this machine.</summary>
        private static string EndpointKey(string endpointUrl)
        {
            var uri = new Uri(endpointUrl);
            if (uri.Scheme != "opc.tcp")
                throw new ServiceResultException(StatusCodes.Bad, $"Unsupported endpoint {endpointUrl}");
            return uri.Port + uri.AbsolutePath.TrimEnd('/');
        }
    }
}
