// Stand-in for the EQueue client library (producer, consumer, messages) used by the DataService
// queue link. No EQueue broker can be had, so topics live in an in-process store (MemoryBroker):
// producers append to a topic, consumers pull from the topics they subscribed past their offset.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using EQueue.Protocols;
using ZALVIRIO.SCADA.Queue;
using ZALVIRIO.SCADA.Queue.Sockets;

namespace EQueue.Protocols
{
    public class Message
    {
        public string Topic { get; set; }
        public int Code { get; set; }
        public byte[] Body { get; set; }
        public DateTime CreatedTime { get; set; }

        public Message()
        {
        }

        public Message(string topic, int code, byte[] body, DateTime createdTime)
        {
            Topic = topic;
            Code = code;
            Body = body;
            CreatedTime = createdTime;
        }
    }

    public class QueueMessage : Message
    {
        public string BrokerName { get; set; }
        public string ProducerAddress { get; set; }
        public int QueueId { get; set; }
        public long QueueOffset { get; set; }
        public string RoutingKey { get; set; }
    }
}

namespace ZALVIRIO.SCADA.Queue.Sockets
{
    public class SocketSetting
    {
        public int ReconnectToServerInterval { get; set; } = 1000;
    }

    public class RemotingResponse
    {
        public int Code { get; set; }
        public byte[] Body { get; set; }
    }

    public interface IResponseHandler
    {
        void HandleResponse(RemotingResponse remotingResponse);
    }
}

namespace ZALVIRIO.SCADA.Queue
{
    /// <summary>
    /// The topics of one cluster, kept in this process.
    /// </summary>
    public class MemoryBroker
    {
        private static readonly ConcurrentDictionary<string, MemoryBroker> Brokers = new ConcurrentDictionary<string, MemoryBroker>();
        private readonly ConcurrentDictionary<string, List<QueueMessage>> _topics = new ConcurrentDictionary<string, List<QueueMessage>>();

        public string Name { get; }

        private MemoryBroker(string name)
        {
            Name = name;
        }

        public static MemoryBroker Get(string clusterName)
        {
            return Brokers.GetOrAdd(clusterName ?? string.Empty, n => new MemoryBroker(n));
        }

        public QueueMessage Append(Message message, string producerAddress, string routingKey)
        {
            var list = _topics.GetOrAdd(message.Topic, t => new List<QueueMessage>());
            lock (list)
            {
                var queued = new QueueMessage
                {
                    Topic = message.Topic,
                    Code = message.Code,
                    Body = message.Body,
                    CreatedTime = message.CreatedTime,
                    BrokerName = Name,
                    ProducerAddress = producerAddress,
                    RoutingKey = routingKey,
                    QueueOffset = list.Count
                };
                list.Add(queued);
                return queued;
            }
        }

        public long Count(string topic)
        {
            if (!_topics.TryGetValue(topic, out var list)) return 0;
            lock (list) return list.Count;
        }

        public List<QueueMessage> Read(string topic, long offset, int max)
        {
            if (!_topics.TryGetValue(topic, out var list)) return new List<QueueMessage>();
            lock (list) return list.Skip((int)Math.Min(offset, list.Count)).Take(max).ToList();
        }
    }
}

namespace ZALVIRIO.SCADA.Queue.Clients
{
    public enum MessageHandleMode
    {
        Parallel,
        Sequential
    }

    public enum ConsumeFromWhere
    {
        LastOffset,
        FirstOffset
    }

    public class ProducerSetting
    {
        public string ClusterName { get; set; } = "DefaultCluster";
        public List<IPEndPoint> NameServerList { get; set; } = new List<IPEndPoint>();
        public int SendMessageMaxRetryCount { get; set; } = 3;
        public SocketSetting SocketSetting { get; set; } = new SocketSetting();
    }

    public class ConsumerSetting
    {
        public bool AutoPull { get; set; } = true;
        public string ClusterName { get; set; } = "DefaultCluster";
        public List<IPEndPoint> NameServerList { get; set; } = new List<IPEndPoint>();
        public bool IgnoreLastConsumedOffset { get; set; }
        public int RetryMessageInterval { get; set; } = 1000;
        public MessageHandleMode MessageHandleMode { get; set; }
        public ConsumeFromWhere ConsumeFromWhere { get; set; }
        public SocketSetting SocketSetting { get; set; } = new SocketSetting();
    }

    public class Producer
    {
        private readonly ProducerSetting _setting;
        private readonly string _address = Guid.NewGuid().ToString("N");
        private readonly List<IResponseHandler> _handlers = new List<IResponseHandler>();
        private MemoryBroker _broker;

        public string Name { get; }

        public bool IsStart { get; private set; }

        public Producer(ProducerSetting setting, string name)
        {
            _setting = setting;
            Name = name;
        }

        public Producer Start()
        {
            _broker = MemoryBroker.Get(_setting.ClusterName);
            IsStart = true;
            return this;
        }

        public Producer Shutdown()
        {
            IsStart = false;
            return this;
        }

        public bool IsConnection(string name)
        {
            return IsStart && name == Name;
        }

        public string GetProducerAddress(string brokerName)
        {
            return _broker != null && _broker.Name == brokerName ? _address : null;
        }

        public Producer RegisterResponseHandler(IResponseHandler handler)
        {
            _handlers.Add(handler);
            return this;
        }

        private QueueMessage Append(Message message, string routingKey)
        {
            if (!IsStart)
                throw new InvalidOperationException($"Producer {Name} is not started");
            return _broker.Append(message, _address, routingKey);
        }

        public void SendOneway(Message message, string routingKey)
        {
            Append(message, routingKey);
        }

        public Task<QueueMessage> SendAsync(Message message, string routingKey, int timeoutMilliseconds = 30000)
        {
            return Task.FromResult(Append(message, routingKey));
        }

        public void SendWithCallback(Message message, string routingKey)
        {
            var queued = Append(message, routingKey);
            foreach (var handler in _handlers)
            {
                handler.HandleResponse(new RemotingResponse { Code = 1, Body = queued.Body });
            }
        }
    }

    public class Consumer
    {
        private readonly ConsumerSetting _setting;
        private readonly ConcurrentDictionary<string, long> _offsets = new ConcurrentDictionary<string, long>();
        private MemoryBroker _broker;

        public string GroupName { get; }

        public string Name { get; }

        public bool IsStart { get; private set; }

        public Consumer(string groupName, ConsumerSetting setting, string name)
        {
            GroupName = groupName;
            _setting = setting;
            Name = name;
        }

        public Consumer Start()
        {
            _broker = MemoryBroker.Get(_setting.ClusterName);
            IsStart = true;
            return this;
        }

        public Consumer Stop()
        {
            IsStart = false;
            return this;
        }

        /// <summary>
        /// From the topic's end (LastOffset) or its start (FirstOffset).
        /// </summary>
        public Consumer Subscribe(string topic)
        {
            var broker = _broker ?? MemoryBroker.Get(_setting.ClusterName);
            _offsets.TryAdd(topic, _setting.ConsumeFromWhere == ConsumeFromWhere.LastOffset ? broker.Count(topic) : 0);
            return this;
        }

        /// <summary>
        /// Messages of the subscribed topics after the pulled offsets, at most maxCount; waits up
        /// to timeoutMilliseconds for the first one.
        /// </summary>
        public IEnumerable<QueueMessage> PullMessages(int maxCount, int timeoutMilliseconds, CancellationToken cancellationToken)
        {
            if (!IsStart)
                throw new InvalidOperationException($"Consumer {Name} is not started");
            var end = DateTime.Now.AddMilliseconds(timeoutMilliseconds);
            while (true)
            {
                var result = new List<QueueMessage>();
                foreach (var pair in _offsets)
                {
                    var read = _broker.Read(pair.Key, pair.Value, maxCount - result.Count);
                    if (read.Count > 0)
                        _offsets[pair.Key] = read[read.Count - 1].QueueOffset + 1;
                    result.AddRange(read);
                    if (result.Count >= maxCount) break;
                }
                if (result.Count > 0 || DateTime.Now >= end || cancellationToken.IsCancellationRequested)
                    return result;
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// The consumed offset per topic (pulling goes on from the pulled offset).
        /// </summary>
        public ConcurrentDictionary<string, long> ConsumedOffsets { get; } = new ConcurrentDictionary<string, long>();

        public void CommitConsumeOffset(string brokerName, string topic, int queueId, long queueOffset)
        {
            ConsumedOffsets.AddOrUpdate(topic, queueOffset, (k, old) => Math.Max(old, queueOffset));
        }
    }
}
