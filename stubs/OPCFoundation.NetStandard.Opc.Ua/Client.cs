// Stand-in for Opc.Ua.Client of OPCFoundation.NetStandard.Opc.Ua: a session on a server reached
// through its endpoint URL (in-process, see Opc.Ua.Server.StandardServer), reads, writes, method
// calls and subscriptions whose monitored items get each change of their node.
using System;
using System.Collections.Generic;
using System.Linq;
using Opc.Ua.Server;

namespace Opc.Ua.Client
{
    public delegate void MonitoredItemNotificationEventHandler(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e);

    public class MonitoredItemNotificationEventArgs : EventArgs
    {
        public MonitoredItemNotificationEventArgs(object notificationValue) { NotificationValue = notificationValue; }
        public object NotificationValue { get; }
    }

    public class MonitoredItem
    {
        private BaseDataVariableState _node;

        public NodeId StartNodeId { get; set; }
        public string DisplayName { get; set; }
        public uint AttributeId { get; set; } = Attributes.Value;
        public int SamplingInterval { get; set; }
        public bool Created => _node != null;
        public event MonitoredItemNotificationEventHandler Notification;

        internal void Attach(BaseDataVariableState node)
        {
            _node = node;
            node.Changed += OnChanged;
            OnChanged(node.Snapshot());
        }

        internal void Detach()
        {
            if (_node != null)
                _node.Changed -= OnChanged;
            _node = null;
        }

        private void OnChanged(DataValue value)
        {
            Notification?.Invoke(this, new MonitoredItemNotificationEventArgs(new MonitoredItemNotification { Value = value }));
        }
    }

    public class Subscription
    {
        private readonly List<MonitoredItem> _items = new List<MonitoredItem>();

        public string DisplayName { get; set; }
        public int PublishingInterval { get; set; }
        public bool PublishingEnabled { get; set; } = true;
        public Session Session { get; internal set; }
        public IEnumerable<MonitoredItem> MonitoredItems => _items;

        public void AddItem(MonitoredItem item) => _items.Add(item);

        /// <summary>Attaches every item to its node; an item whose node is unknown stays uncreated.</summary>
        public void Create()
        {
            if (Session == null || !Session.Connected)
                throw new ServiceResultException(StatusCodes.BadNotConnected);
            foreach (var item in _items.Where(i => !i.Created))
            {
                if (Session.Server.FindNode(item.StartNodeId) is BaseDataVariableState node)
                    item.Attach(node);
            }
        }

        public void Delete(bool silent)
        {
            _items.ForEach(i => i.Detach());
        }
    }

    public class Session : IDisposable
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();
        private readonly ISystemContext _context;

        private Session(StandardServer server, IUserIdentity identity)
        {
            Server = server;
            Identity = identity;
            _context = new SystemContext(identity);
            server.Stopping += OnServerStopping;
        }

        internal StandardServer Server { get; }
        public IUserIdentity Identity { get; }
        public bool Connected { get; private set; } = true;
        public IEnumerable<Subscription> Subscriptions { get { lock (_subscriptions) return _subscriptions.ToList(); } }

        /// <summary>Opens a session on the server at the endpoint, as the user given.</summary>
        public static Session Create(string endpointUrl, IUserIdentity identity)
        {
            var server = StandardServer.FindEndpoint(endpointUrl);
            if (server == null || !server.IsRunning)
                throw new ServiceResultException(StatusCodes.BadCommunicationError, $"No server at {endpointUrl}");
            if (!server.ValidateUser(identity))
                throw new ServiceResultException(StatusCodes.BadUserAccessDenied);
            return new Session(server, identity);
        }

        private void OnServerStopping()
        {
            Connected = false;
        }

        private void CheckConnected()
        {
            if (!Connected)
                throw new ServiceResultException(StatusCodes.BadNotConnected);
        }

        public DataValue ReadValue(NodeId nodeId) => ReadAttribute(nodeId, Attributes.Value);

        public IList<DataValue> ReadValues(IList<NodeId> nodeIds) => nodeIds.Select(ReadValue).ToList();

        /// <summary>One attribute of a node; an unknown node or attribute gives a bad status.</summary>
        public DataValue ReadAttribute(NodeId nodeId, uint attributeId)
        {
            CheckConnected();
            var node = Server.FindNode(nodeId);
            if (node == null)
                return new DataValue { StatusCode = StatusCodes.BadNodeIdUnknown, ServerTimestamp = DateTime.UtcNow };
            var variable = node as BaseDataVariableState;
            object value;
            switch (attributeId)
            {
                case Attributes.NodeId: value = node.NodeId.ToString(); break;
                case Attributes.BrowseName: value = node.BrowseName; break;
                case Attributes.DisplayName: value = node.DisplayName; break;
                case Attributes.Value when variable != null:
                    if ((variable.AccessLevel & AccessLevels.CurrentRead) == 0)
                        return new DataValue { StatusCode = StatusCodes.BadNotWritable, ServerTimestamp = DateTime.UtcNow };
                    return variable.Snapshot();
                case Attributes.DataType when variable != null: value = variable.DataType.ToString(); break;
                case Attributes.ValueRank when variable != null: value = variable.ValueRank; break;
                case Attributes.AccessLevel when variable != null: value = variable.AccessLevel; break;
                default:
                    return new DataValue { StatusCode = StatusCodes.BadAttributeIdInvalid, ServerTimestamp = DateTime.UtcNow };
            }
            return new DataValue(new Variant(value), StatusCodes.Good, DateTime.UtcNow, DateTime.UtcNow);
        }

        /// <summary>Writes the values of the nodes; one status per node.</summary>
        public IList<StatusCode> Write(IList<NodeId> nodeIds, IList<DataValue> values)
        {
            CheckConnected();
            var results = new List<StatusCode>();
            for (int i = 0; i < nodeIds.Count; i++)
            {
                if (Server.FindNode(nodeIds[i]) is BaseDataVariableState node)
                    results.Add(node.WriteFromClient(_context, values[i].Value));
                else
                    results.Add(StatusCodes.BadNodeIdUnknown);
            }
            return results;
        }

        public IList<object> Call(NodeId objectId, NodeId methodId, params object[] args)
        {
            CheckConnected();
            if (!(Server.FindNode(methodId) is MethodState method) || method.OnCallMethod == null)
                throw new ServiceResultException(StatusCodes.BadMethodInvalid);
            var outputs = new List<object>();
            var result = method.OnCallMethod(_context, method, args ?? new object[0], outputs);
            if (ServiceResult.IsBad(result))
                throw new ServiceResultException(result.StatusCode);
            return outputs;
        }

        public bool AddSubscription(Subscription subscription)
        {
            subscription.Session = this;
            lock (_subscriptions) _subscriptions.Add(subscription);
            return true;
        }

        public bool RemoveSubscription(Subscription subscription)
        {
            subscription.Delete(true);
            lock (_subscriptions) return _subscriptions.Remove(subscription);
        }

        public void Close()
        {
            foreach (var subscription in Subscriptions)
                RemoveSubscription(subscription);
            Server.Stopping -= OnServerStopping;
            Connected = false;
        }

        public void Dispose() => Close();
    }
}
