/*
 * Maintains one RabbitMQ connection for a group link, with a send model that declares topic
 * exchanges and queues for outgoing items and a receive model that consumes queues for incoming
 * items. Init copies the link config into a ConnectionFactory and creates the send client. Start
 * launches a background loop that reconnects whenever the Connection flag is false and mirrors
 * that flag into an optional status tag. Each successful Connect hands the new send model to
 * RabbitMQSendClient before consumers start, then triggers the client's connect handling. Outgoing
 * values are routed by key through SendItems, and incoming deliveries by routing key through
 * ReceiveItems.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Diapatcher;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.DataService.Cache;
using Newtonsoft.Json;
using System.Text;
using System.Threading;
using ZALVIRIO.SCADA.Alarm;

namespace ZALVIRIO.SCADA.DataService.RabbitMQ
{
    public class RabbitMQChannel : BaseDataServiceChannel
    {
        private RabbitMQLinkConfig _rabbitMQLinkConfig { get; set; }

        /// <summary>
        /// Starts true; Stop sets it false, which ends the reconnect loop at its next check.
        /// </summary>
        private bool _isStarted = true;

        private ConnectionFactory _rabbitMQConnectionFactory;

        private IConnection _rabbitMQConnection;

        /// <summary>
        /// Replaced on every reconnect; RabbitMQSendClient keeps its own reference, which
        /// ChannelChange refreshes.
        /// </summary>
        public IModel SendChannel;

        public IModel ReceiveChannel;

        /// <summary>
        /// Optional tag that receives the Connection flag on each loop pass; resolved in Start from
        /// IsLinkRMQStatus.
        /// </summary>
        private ITag _connTag;

        /// <summary>
        /// Identifies the current loop thread; a later Start replaces it, so an older loop stops at
        /// its next check.
        /// </summary>
        private volatile Thread _loopThread;

        public RabbitMQSendClient SendClient { get; set; }

        public EventingBasicConsumer RecClient { get; set; }

        /// <summary>
        /// Keyed by each item's Topic and filled by RabbitMQItem.Init.
        /// </summary>
        public Dictionary<string, RabbitMQItem> SendItems { get; set; } = new Dictionary<string, RabbitMQItem>();

        /// <summary>
        /// Keyed by each item's ConsumerTopic and filled by RabbitMQItem.Init.
        /// </summary>
        public Dictionary<string, RabbitMQItem> ReceiveItems { get; set; } = new Dictionary<string, RabbitMQItem>();

        public override bool Init(DataLink dataLink)
        {
            base.Init(dataLink);
            // Requires a GroupLink whose LinkConfig is a RabbitMQLinkConfig; the factory is built
            // once here and reused by every reconnect.
            _rabbitMQLinkConfig = (dataLink as GroupLink).LinkConfig as RabbitMQLinkConfig;
            _rabbitMQConnectionFactory = new ConnectionFactory();
            _rabbitMQConnectionFactory.HostName = _rabbitMQLinkConfig.HostName;
            _rabbitMQConnectionFactory.Port = _rabbitMQLinkConfig.Port;
            _rabbitMQConnectionFactory.UserName = _rabbitMQLinkConfig.UserName;
            _rabbitMQConnectionFactory.Password = _rabbitMQLinkConfig.Password;
            _rabbitMQConnectionFactory.VirtualHost = _rabbitMQLinkConfig.VirtualHost;
            _rabbitMQConnectionFactory.RequestedHeartbeat = _rabbitMQLinkConfig.RequestedHeartbeat;
            _rabbitMQConnectionFactory.AutomaticRecoveryEnabled = _rabbitMQLinkConfig.AutomaticRecoveryEnabled;
            _rabbitMQConnectionFactory.TopologyRecoveryEnabled = _rabbitMQLinkConfig.TopologyRecoveryEnabled;
            _rabbitMQConnectionFactory.NetworkRecoveryInterval = _rabbitMQLinkConfig.NetworkRecoveryInterval;
            _rabbitMQConnectionFactory.RequestedConnectionTimeout = _rabbitMQLinkConfig.RequestedConnectionTimeout;
            _rabbitMQConnectionFactory.RequestedChannelMax = _rabbitMQLinkConfig.RequestedChannelMax;
            _rabbitMQConnectionFactory.RequestedFrameMax = _rabbitMQLinkConfig.RequestedFrameMax;
            _rabbitMQConnectionFactory.UseBackgroundThreadsForIO = _rabbitMQLinkConfig.UseBackgroundThreadsForIO;

            if (_rabbitMQLinkConfig.SslEnable)
            {
                // SslEnable is passed as the option's enabled flag, and this line runs only when
                // it is true.
                _rabbitMQConnectionFactory.Ssl = new SslOption(_rabbitMQLinkConfig.SslServerName, _rabbitMQLinkConfig.SslCertificatePath, _rabbitMQLinkConfig.SslEnable);
            }

            SendClient = new RabbitMQSendClient(DataLink as GroupLink, this);
            return true;
        }

        internal override void Start()
        {
            _isStarted = true;

            if (SendClient == null)
            {
                SendClient = new RabbitMQSendClient(DataLink as GroupLink, this);
            }
            Logger.Info(DataLink?.FullName + "开启");
            // Points the client at the current SendChannel, which stays null until the first
            // Connect.
            SendClient.ChannelChange(this);
            SendClient.Start();

            // No connection is opened here; the first loop pass sees Connection false and calls
            // Reconnect.
            Thread thread = new Thread(OnTrick);
            _loopThread = thread;
            thread.Start();

            if (!string.IsNullOrWhiteSpace(_rabbitMQLinkConfig.IsLinkRMQStatus))
            {
                // The config value is a project object path; if it does not resolve to a tag, only
                // a log line is written and status mirroring is skipped.
                if (ServerHostManager.GetServerHost().Project.Objects.TryGetValue(_rabbitMQLinkConfig.IsLinkRMQStatus, out var obj) && obj is ITag tag)
                {
                    _connTag = tag;
                }
                else
                {
                    Logger.Info("RabbitMQ 通讯状态" + _rabbitMQLinkConfig.IsLinkRMQStatus + " 路径错误");
                }
            }
        }

        internal override void Stop()
        {
            _isStarted = false;

            if (SendClient != null)
            {
                SendClient.Stop();
            }
            // Closes both channels and the connection so the stopped loop leaves no broker link
            // open.
            Cleanup();
            Logger.Info(DataLink?.FullName + "停止");
        }

        private void OnTrick()
        {
            while (_isStarted && _loopThread == Thread.CurrentThread)
            {
                try
                {
                    // Connection_ConnectionShutdown clears the flag, so a broker drop is picked up
                    // here within one ReconnectInterval.
                    if (!Connection)
                    {
                        Reconnect();
                    }

                    if (_connTag != null)
                    {
                        _connTag.Value = Connection;
                    }

                    // The sleep sits inside the try, so an exception thrown earlier in the pass
                    // skips it and the next pass starts at once.
                    Thread.Sleep(_rabbitMQLinkConfig.ReconnectInterval);
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }
        }

        private void Reconnect()
        {
            try
            {
                Logger.Info(DataLink?.FullName + "连接RabbitMQ服务器");
                // The old channels and connection are released first, so a reconnect does not
                // leave the previous connection open beside the new one.
                Cleanup();
                Connect();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }
        private void Connect()
        {
            try
            {
                _rabbitMQConnection = _rabbitMQConnectionFactory.CreateConnection();
                // Lets a broker-side close set Connection back to false for the loop.
                _rabbitMQConnection.ConnectionShutdown += Connection_ConnectionShutdown;
                SendChannel = _rabbitMQConnection.CreateModel();
                // Declaration needs the open SendChannel created just above and the SendItems
                // filled by item Init.
                TopicExchange_DeclareAndBind();

                // Must follow CreateModel and declaration so the client publishes on the new model
                // rather than a closed one.
                SendClient.ChannelChange(this);

                ReceiveChannel = _rabbitMQConnection.CreateModel();
                ConsumerStart();
                // Set only after both models and the consumers are up; any exception above leaves
                // it false, so the next loop pass retries.
                Connection = true;

                // Raises OnConnect so items republish their current values, then replays cached
                // values.
                SendClient.OnConnected();
            }
            catch (global::RabbitMQ.Client.Exceptions.BrokerUnreachableException e)
            {
                // An unreachable broker is logged as a configuration hint rather than as a full
                // exception.
                Logger.Info($"{DataLink?.FullName}连接不上{_rabbitMQLinkConfig.HostName}:{_rabbitMQLinkConfig.Port}，请确认IP、用户名、密码等配置是否正确。详情：{e?.Message}");
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
            }
        }

        /// <summary>
        /// A channel is only closed and nulled while still open; an already closed one stays
        /// referenced until replaced by Connect. The connection is always released.
        /// </summary>
        private void Cleanup()
        {
            try
            {
                if (SendChannel != null)
                {
                    if (SendChannel.IsOpen)
                    {
                        try
                        {
                            SendChannel.Close();
                        }
                        catch (Exception ioe)
                        {
                            Logger.Info(DataLink?.FullName + "重新连接，正在尝试关闭之前的Channel[发送]，但遇到错误：" + ioe.Message);
                        }
                        SendChannel = null;
                    }
                }

                if (ReceiveChannel != null)
                {
                    if (ReceiveChannel.IsOpen)
                    {
                        try
                        {
                            ReceiveChannel.Close();
                        }
                        catch (Exception ioe)
                        {
                            Logger.Info(DataLink?.FullName + "重新连接，正在尝试关闭之前的Channel[接收]，但遇到错误：" + ioe.Message);
                        }

                        ReceiveChannel = null;
                    }
                }

                if (_rabbitMQConnection != null)
                {
                    try
                    {
                        // A connection that is not open may still be recovering; aborting ends that.
                        if (_rabbitMQConnection.IsOpen)
                            _rabbitMQConnection.Close();
                        else
                            _rabbitMQConnection.Abort();
                    }
                    catch (Exception ioe)
                    {
                        Logger.Error(DataLink?.FullName + "重新连接，正在尝试关闭之前的连接，但遇到错误：" + ioe.Message);
                    }
                    // Detaching the handler keeps a later shutdown of the discarded connection
                    // from clearing the flag set by its replacement.
                    _rabbitMQConnection.ConnectionShutdown -= Connection_ConnectionShutdown;
                    _rabbitMQConnection = null;

                    // The consumer is released only together with the connection, because
                    // ConsumerStart creates a fresh one on each Connect.
                    if (RecClient != null)
                    {
                        RecClient.Received -= Consumer_Received;
                        RecClient = null;
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private void Connection_ConnectionShutdown(object sender, ShutdownEventArgs e)
        {
            // Only flags the loop; reconnection itself happens on the loop thread.
            Connection = false;
            Logger.Info(DataLink?.FullName + "已经断开连接，详情：" + e?.ToString());
        }

        internal override void Send(ValueItem valueItem)
        {
            // A value whose key matches no send item is traced and dropped.
            if (SendItems.ContainsKey(valueItem.Key))
            {
                SendClient.Send(valueItem, SendItems[valueItem.Key]);
            }
            else
            {
                Logger.Trace($"{DataLink?.FullName} {nameof(RabbitMQChannel)}.{nameof(SendItems)}不包含Key:{valueItem.Key}");
            }
        }
        public void TopicExchange_DeclareAndBind()
        {
            foreach (var item in SendItems)
            {
                RabbitMQItem rabbitMQItem = item.Value;
                try
                {
                    if (_rabbitMQConnection == null || !_rabbitMQConnection.IsOpen)
                    {
                        throw new Exception($"{DataLink?.FullName}连接为空或连接已经关闭");
                    }

                    if (SendChannel == null || !SendChannel.IsOpen)
                    {
                        throw new Exception($"{DataLink?.FullName}通道为空或通道已经关闭");
                    }

                    var Durable = rabbitMQItem.Durable;
                    var exchangeName = rabbitMQItem.ExchangeName;
                    var queueName = rabbitMQItem.Topic;
                    var routingKey = rabbitMQItem.RoutingKey;
                    // The exchange is non-durable and not auto-deleted. The queue takes the item's
                    // Topic as its name and is bound with RoutingKey, which is also Topic, so a
                    // publish to ExchangeName with key Topic lands in that queue.
                    SendChannel.ExchangeDeclare(exchangeName, "topic",false, false, null );
                    SendChannel.QueueDeclare(queueName, Durable, rabbitMQItem.Exclusive, rabbitMQItem.AutoDelete, null);
                    SendChannel.QueueBind(queueName, exchangeName, routingKey, null );

                }
                catch (Exception exception)
                {
                    Logger.Exception(exception);
                    Logger.Warn($"{DataLink?.FullName}生产者声明队列{rabbitMQItem.Topic}出错，执行丢弃，将不声明该队列！");

                    // A failing item is removed from SendItems and declaration restarts on a fresh
                    // model. The break is needed because the dictionary has just changed and its
                    // enumerator must not advance. Each failure removes one item, so the restarts
                    // stop once no item fails.
                    SendItems.Remove(rabbitMQItem.Topic);
                    SendChannel = _rabbitMQConnection.CreateModel();
                    TopicExchange_DeclareAndBind();
                    break;
                }
            }
            if (_rabbitMQLinkConfig.IsPushAlarm)
            {
                // With alarm push on, a durable, exclusive queue named Alarm is bound to
                // MELLARIAExchange with key Alarm, matching where RabbitMQSendClient publishes
                // alarm records.
                var Durable = true;
                var queueName = "Alarm";
                var exchangeName = "MELLARIAExchange";
                var routingKey = "Alarm";
                SendChannel.ExchangeDeclare(exchangeName, "topic", false, false, null);
                SendChannel.QueueDeclare(queueName, Durable, true, false, null);
                SendChannel.QueueBind(queueName, exchangeName, routingKey, null);
            }
        }

        private void ConsumerStart()
        {
            // One consumer is shared by every receive queue; its Received handler dispatches by
            // routing key.
            RecClient = new EventingBasicConsumer(ReceiveChannel);
            RecClient.Received += Consumer_Received;
            foreach (var item in ReceiveItems)
            {
                try
                {
                    ReceiveChannel.QueueDeclare(item.Value.ConsumerTopic, item.Value.Durable, item.Value.Exclusive, item.Value.AutoDelete, null);
                    // With autoAck true, deliveries are acknowledged on receipt, so a message is
                    // not redelivered if handling it fails.
                    ReceiveChannel.BasicConsume(item.Value.ConsumerTopic, true, RecClient);
                }
                catch (Exception exception)
                {
                    Logger.Exception(exception);
                    Logger.Warn($"{DataLink?.FullName}消费者声明队列{item.Value.ConsumerTopic}出错，执行丢弃，将不声明该队列！");

                    // Uses the same drop-and-restart pattern as declaration: the failed queue
                    // leaves ReceiveItems, the old consumer's handler is detached before a new
                    // consumer is made, and the loop breaks because the dictionary changed.
                    ReceiveItems.Remove(item.Value.ConsumerTopic);
                    ReceiveChannel = _rabbitMQConnection.CreateModel();
                    RecClient.Received -= Consumer_Received;
                    ConsumerStart();
                    break;
                }

            }
        }
        private void Consumer_Received(object sender, BasicDeliverEventArgs e)
        {
            var body = e.Body;
            var message = Encoding.UTF8.GetString(body);
            // The lookup uses the routing key, which matches a ConsumerTopic key when the message
            // was routed by queue name, for example through the default exchange; deliveries with
            // any other key are ignored.
            string topic = e.RoutingKey;
            if (ReceiveItems.ContainsKey(topic))
            {
                // The payload is decoded as UTF-8 text and passed on as a string stamped with
                // local time.
                ValueItem valueItem = new ValueItem()
                {
                    Key = topic,
                    Value = message,
                    TimeStamp = DateTime.Now
                };
                ReceiveItems[topic].Receive(valueItem);
            }
        }

        public override void Dispose()
        {
            try
            {
                // Change(-1, -1) halts the inherited timer before it is disposed; the connection
                // is not touched here and is closed by Stop through Cleanup.
                Timer?.Change(-1, -1);
                Timer?.Dispose();
                Timer = null;
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }
    }
}
