/*
 * Buffers pulled queue messages in a blocking collection and handles them on a low-priority
 * background thread, taking at most one message each time Receive is called. Messages whose
 * producer address matches this channel's own producer are skipped. Every other message has its
 * body decoded from UTF-8 JSON into a ValueItem, passed to the QueueItem registered for its topic,
 * and then has its offset committed. Start and Stop are guarded by IsStarted, and Stop disposes
 * the buffer and drops the consumer and channel references.
 */
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Queue;
using ZALVIRIO.SCADA.Queue.Clients;
using ZALVIRIO.SCADA.Queue.Sockets;
using EQueue.Protocols;

namespace ZALVIRIO.SCADA.DataService.Queue
{
    /// <summary>
    /// 发送消息集合
    /// </summary>
    public class RecieveMsgCollection : IDisposable
    {
        #region 属性
        private IProject _project = ServerHostManager.GetServerHost().Project;
        /// <summary>
        /// EQueue 消费客户端
        /// </summary>
        private Consumer _consumer;
        /// <summary>
        /// 消息通道
        /// </summary>
        private QueueProducerChannel _channel;
        /// <summary>
        /// 发送消息队列
        /// </summary>
        private BlockingCollection<QueueMessage> _receiveCollection;
        internal BlockingCollection<QueueMessage> ReceiveCollection
        {
            get
            {
                // Created lazily on first access, so Add can be called before Start.
                return _receiveCollection ?? (_receiveCollection = (new BlockingCollection<QueueMessage>()));
            }
        }
        /// <summary>
        /// 是否启动
        /// </summary>
        internal bool IsStarted { get; private set; }
        /// <summary>
        /// 任务
        /// </summary>
        protected AdvancedThread ThreadRecieve { get; set; }
        /// <summary>
        /// 发送模式
        /// </summary>
        protected SendMode SendMode { get; set; }
        #endregion

        #region 方法
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="consumer">EQueue 消费客户端</param>
        /// <param name="channel">队列客户端</param>
        public RecieveMsgCollection(Consumer consumer, QueueProducerChannel channel)
        {
            _consumer = consumer;
            _channel = channel;
        }
        /// <summary>
        /// 启动
        /// </summary>
        public void Start()
        {
            if (IsStarted) { return; }
            IsStarted = true;
            // Receive handles one message per call, or sleeps when the buffer is empty, so it
            // relies on AdvancedThread calling it repeatedly.
            ThreadRecieve = new AdvancedThread(Receive, ThreadPriority.Lowest, 10);
            ThreadRecieve.Start();
        }

        private void Receive()
        {
            try
            {
                // Warns only when the backlog is an exact multiple of 10000, such as 10000 or
                // 20000, so a growing backlog is logged at intervals instead of on every pass.
                if (ReceiveCollection.Count > 0 && ReceiveCollection.Count % 10000 == 0)
                {
                    Logger.Warn(string.Format("EQueue Recieve Name {0} Collection Count:{1}", _consumer.Name, ReceiveCollection.Count));
                }
                // TryTake without a timeout returns at once; an empty buffer leads to the 100 ms
                // sleep in the else branch.
                if (ReceiveCollection.TryTake(out var msg))
                {
                    bool islocal = false;
                    // Any failure in the address comparison, such as a producer that was never
                    // created, leaves islocal false, so the message is processed as remote.
                    try
                    {
                        islocal = _channel.SendClient.IsLocalProducerAddress(msg.BrokerName, msg.ProducerAddress);
                    }
                    catch (Exception)
                    {
                    }
                    // Messages this process sent itself are discarded without committing their
                    // offset.
                    if (!islocal)
                    {
                        // A body that deserializes to null, or a topic with no registered item, is
                        // not delivered, but its offset is still committed below.
                        var data = JsonHelper.JsonDeserialize<ValueItem>(Encoding.UTF8.GetString(msg.Body));
                        if (data != null && _channel.ConsumerTopicManager.ContainsKey(msg.Topic))
                        {
                            _channel.ConsumerTopicManager[msg.Topic].Receive(data);
                        }
                        _consumer.CommitConsumeOffset(msg.BrokerName, msg.Topic, msg.QueueId, msg.QueueOffset);
                    }
                }
                else
                {
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                // The restart attempt is best effort; its own failure is ignored and only the
                // original exception is logged.
                if (_consumer != null && !_consumer.IsStart)
                {
                    try
                    {
                        _consumer.Start();
                    }
                    catch
                    {
                    }
                }
                Logger.WarnException(ex);
            }
        }
        /// <summary>
        /// 关闭
        /// </summary>
        public void Stop()
        {
            try
            {
                // Clearing IsStarted first lets Start create a new thread later even if stopping
                // fails.
                IsStarted = false;
                ThreadRecieve?.Stop();
                ThreadRecieve = null;
                Dispose();
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
                IsStarted = false;
            }
        }
        /// <summary>
        /// 添加至消息队列
        /// </summary>
        /// <param name="msg">消息</param>
        public void Add(QueueMessage msg)
        {
            // Add on a disposed BlockingCollection throws ObjectDisposedException, so adding after
            // Stop fails.
            ReceiveCollection.Add(msg);
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            ReceiveCollection?.Dispose();
            _project = null;
            _consumer = null;
            _channel = null;
        }
        #endregion
    }
}
