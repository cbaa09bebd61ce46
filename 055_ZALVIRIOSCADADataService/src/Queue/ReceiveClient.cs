/*
 * Consumes queue messages by polling instead of pushing. Start returns at once when ReceiveTopic
 * is empty. Otherwise it builds consumer settings from the link config with auto-pull off and a
 * single name server, and creates the consumer together with a RecieveMsgCollection that processes
 * messages on its own thread. It then starts the consumer and a timer that pulls a batch on each
 * tick and adds every message to that collection. Stop halts the timer first, then the collection
 * and the consumer. Subscribe and ReceiveMessage do nothing until Start has created the consumer
 * and the collection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using EQueue.Protocols;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Queue.Clients;
using ZALVIRIO.SCADA.Queue.Sockets;

namespace ZALVIRIO.SCADA.DataService.Queue
{
    /// <summary>
    /// 消费者客户端
    /// </summary>
    public class ReceiveClient : IDisposable
    {
        #region 属性
        /// <summary>
        /// 消息消费集合
        /// </summary>
        protected RecieveMsgCollection ReceiveMsgCollection { get; private set; }
        /// <summary>
        /// 队列连接
        /// </summary>
        private readonly GroupLink _queueLink;
        /// <summary>
        /// 配置
        /// </summary>
        private readonly QueueLinkConfig _config;

        /// <summary>
        /// 消费客户端
        /// </summary>
        private Consumer _consumer;
        /// <summary>
        /// 消费计时器
        /// </summary>
        private Timer _timer;
        #endregion
        #region 方法
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="queueLink">队列连接</param>
        public ReceiveClient(GroupLink queueLink)
        {
            _queueLink = queueLink;
            _config = queueLink.LinkConfig as QueueLinkConfig;

        }
        /// <summary>
        /// 开启消费者客户端
        /// </summary>
        public void Start()
        {
            // With no receive topic, neither the consumer nor the collection is created, so
            // Subscribe, ReceiveMessage and Stop all become no-ops.
            if (string.IsNullOrEmpty(_config.ReceiveTopic)) { return; }
            // AutoPull is off because the timer in Ontrick pulls explicitly. ConsumeFromWhere is
            // FirstOffset only for ReceiveMode.FirstOffSet; any other mode gives LastOffset.
            var _setting = new ConsumerSetting
            {
                AutoPull = false,
                ClusterName = _config.ClusterName,
                NameServerList = new List<IPEndPoint>() { new IPEndPoint(IPAddress.Parse(_config.IP), _config.Port) },
                IgnoreLastConsumedOffset = true,
                RetryMessageInterval = _config.ReceiveMessageCount,
                MessageHandleMode = MessageHandleMode.Parallel,
                ConsumeFromWhere = _config.ReceiveMode == ReceiveMode.FirstOffSet ? ConsumeFromWhere.FirstOffset : ConsumeFromWhere.LastOffset
            };
            // ReconnectInterval is stored in seconds, so it is multiplied by 1000; for example, 1
            // becomes 1000 ms.
            _setting.SocketSetting.ReconnectToServerInterval = _config.ReconnectInterval * 1000;
            _consumer = new Consumer(_config.ReceiveGroup, _setting, _config.ReceiveName);

            // The collection is created and started before the consumer, so pulled messages always
            // have somewhere to go.
            ReceiveMsgCollection = new RecieveMsgCollection(_consumer, _queueLink.Channel as QueueProducerChannel);
            ReceiveMsgCollection.Start();
            // A failed consumer start is only logged; the timer below is still created, and each
            // failing pull tries to start the consumer again.
            try
            {
                _consumer.Start();
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
            // The due time of 0 pulls at once, then every ReceiveInterval ms (1000 by default).
            // Ticks do not wait for the previous pull, so with ReceiveTimeOut 5000 several pulls
            // can be in flight together.
            _timer = new Timer(Ontrick, null, 0, _config.ReceiveInterval);
        }
        /// <summary>
        /// 定时拉取消息
        /// </summary>
        /// <param name="state"></param>
        private void Ontrick(object state)
        {
            // Each tick gets its own token source, and nothing in this method cancels it.
            var timeoutCancellationTokenSource = new CancellationTokenSource();
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Asks for at most ReceiveMessageCount messages (64 by default) and waits up
                    // to ReceiveTimeOut ms (5000 by default).
                    var messages = _consumer.PullMessages(_config.ReceiveMessageCount, _config.ReceiveTimeOut, timeoutCancellationTokenSource.Token);
                    ReceiveMessage(messages);
                }
                catch (Exception ex)
                {
                    try
                    {
                        // Copied to a local because Stop can set _consumer to null on another
                        // thread while this task runs.
                        var consumer = _consumer;
                        if (consumer != null && !consumer.IsStart)
                        {
                            consumer.Start();
                        }
                    }
                    catch (Exception startEx)
                    {
                        Logger.WarnException(startEx);
                    }
                    // The pull error is logged after the restart attempt, whether or not the
                    // restart succeeded.
                    Logger.WarnException(ex);
                }
            });
        }
        /// <summary>
        /// 消息消费
        /// </summary>
        /// <param name="msgs">队列消息</param>
        public void ReceiveMessage(IEnumerable<QueueMessage> msgs)
        {
            foreach (var item in msgs)
            {
                // The null-conditional covers calls made before Start, or after a Start that
                // returned early without creating the collection.
                ReceiveMsgCollection?.Add(item);
            }
        }
        /// <summary>
        /// 停止消费者客户端
        /// </summary>
        public void Stop()
        {
            // The timer stops first so that no new pull feeds the collection while it is being
            // stopped.
            if (_timer != null)
            {
                _timer.Change(-1, -1);
                _timer.Dispose();
                _timer = null;
            }
            if (_consumer != null)
            {
                // The collection is stopped only when a consumer exists, since Start creates both
                // together.
                ReceiveMsgCollection?.Stop();
                _consumer.Stop();
                _consumer = null;
            }
        }
        /// <summary>
        /// 订阅新消息类型
        /// </summary>
        /// <param name="topic"></param>
        public void Subscribe(string topic)
        {
            if (_consumer != null)
            {
                // Before Start, or after Stop, the topic is dropped silently;
                // QueueProducerChannel.Start subscribes the topics it has collected once the
                // consumer exists.
                _consumer.Subscribe(topic);
            }
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {

        }
        #endregion
    }
}
