/*
 * Sends buffered data values to the queue, building on BaseDataServiceClient for Channel,
 * CacheClient, IsConnection, AddToCache and GetCacheData. Send only enqueues; a low-priority
 * thread takes one value each time Send() runs. When connected, it flushes cached values first and
 * then sends the new one; when disconnected, it either drops the value with a trace in Abandon
 * mode or caches it. A send that throws moves the value to the cache, and idle passes also flush
 * the cache. Each value becomes a message whose topic is its Key, with code 100 and a UTF-8 JSON
 * body.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using EQueue.Protocols;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Queue.Clients;
using ZALVIRIO.SCADA.Queue.Sockets;

namespace ZALVIRIO.SCADA.DataService.Queue
{
    /// <summary>
    /// 发送消息集合
    /// </summary>
    public class SendMsgCollection : BaseDataServiceClient<ValueItem>, IDisposable
    {
        #region 属性
        /// <summary>
        /// EQueue 队列客户端
        /// </summary>
        private Producer _producer;
        /// <summary>
        /// 发送消息队列
        /// </summary>
        private BlockingCollection<ValueItem> _sendCollection;
        internal BlockingCollection<ValueItem> SendCollection
        {
            get
            {
                // Created lazily, so values can be queued before Start.
                return _sendCollection ?? (_sendCollection = (new BlockingCollection<ValueItem>()));
            }
        }
        /// <summary>
        /// 是否启动
        /// </summary>
        internal bool IsStarted { get; private set; }
        /// <summary>
        /// 任务
        /// </summary>
        protected AdvancedThread ThreadSend { get; set; }
        /// <summary>
        /// 队列连接配置
        /// </summary>
        protected QueueLinkConfig Config { get; set; }
        #endregion

        #region 方法
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="channel">发送消息客户端</param>
        /// <param name="producer">eQueue 队列客户端</param>
        /// <param name="config"></param>
        public SendMsgCollection(BaseDataServiceChannel channel, Producer producer, QueueLinkConfig config, string queueName)
        {
            Channel = channel;
            _producer = producer;
            Config = config;
            // The cache is named after the link, so each queue link keeps its own unsent values
            // under its own name.
            CacheClient = new Cache.CacheClient<ValueItem>(Config.CacheConfig, queueName);
        }
        /// <summary>
        /// 启动
        /// </summary>
        internal override void Start()
        {
            // A repeated Start would otherwise create a second sending thread and start the cache
            // again.
            if (IsStarted) { return; }
            IsStarted = true;
            ThreadSend = new AdvancedThread(Send, ThreadPriority.Lowest, 10);
            ThreadSend.Start();
            CacheClient?.Start();
        }
        /// <summary>
        /// 发送
        /// </summary>
        private void Send()
        {
            try
            {
                // Warns only when the backlog is an exact multiple of 10000, such as 10000 or
                // 20000.
                if (SendCollection.Count > 0 && SendCollection.Count % 10000 == 0)
                {
                    Logger.Warn(string.Format("EQueue Send Name {0} Collection Count:{1}", _producer.Name, SendCollection.Count));
                }
                if (SendCollection.TryTake(out var msg))
                {
                    if (IsConnection())
                    {
                        // Cached values are flushed before the new one is sent, so older data
                        // reaches the queue first.
                        CheckPersistenceMsg();
                        SendMessage(msg);
                    }
                    else
                    {
                        // In Abandon mode a value that arrives while disconnected is lost and only
                        // traced; any other mode caches it.
                        if(Config.CacheConfig.BrokeDataMode== Cache.BrokeDataMode.Abandon)
                        {
                            Logger.Trace(string.Format("Send message to queue servic failure, producer name: {0}, topic:{1}, value:{2}", _producer.Name, msg.Key, msg.Value));
                        }
                        else
                        {
                            AddToCache(msg);
                        }
                    }
                }
                else
                {
                    // Idle passes also flush the cache, so cached data goes out after reconnecting
                    // even if no new value arrives.
                    CheckPersistenceMsg();
                    Thread.Sleep(100);
                }
            }
            catch (System.Exception ex)
            {
                Logger.WarnException(ex);
            }
        }
        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="msg">通道数据项</param>
        private void SendMessage(ValueItem msg)
        {
            try
            {
                Message message = GetMessage(msg);
                // Oneway and Async are matched explicitly, and any other mode sends with a
                // callback. The second argument in every mode is the current time as a string, and
                // Async passes 30000 as its timeout.
                if (Config.SendMode == SendMode.Oneway)
                {
                    _producer.SendOneway(message, DateTime.Now.ToString());
                }
                else if (Config.SendMode == SendMode.Async)
                {
                    _producer.SendAsync(message, System.DateTime.Now.ToString(), 30000);
                }
                else
                {
                    _producer.SendWithCallback(message, System.DateTime.Now.ToString());
                }
            }
            catch (Exception ex)
            {
                // A value whose send throws is cached whatever BrokeDataMode is set, so it can be
                // sent again later.
                Logger.WarnException(ex);
                AddToCache(msg);
            }
        }
        /// <summary>
        /// 释放连接，检查未发送的缓存消息
        /// </summary>
        private void CheckPersistenceMsg()
        {
            // The flush runs only in Cache mode and only while the producer reports a connection.
            if (CacheClient != null && Config.CacheConfig.BrokeDataMode == Cache.BrokeDataMode.Cache && IsConnection())
            {
                var data = GetCacheData();
                if (data != null)
                {
                    foreach (var item in data)
                    {
                        // Each cached value goes through SendMessage, so a value that fails again
                        // returns to the cache.
                        SendMessage(item);
                    }
                }
            }
        }
        /// <summary>
        /// 关闭
        /// </summary>
        internal override void Stop()
        {
            try
            {
                IsStarted = false;
                // The thread is aborted, not stopped gracefully, so a value it has taken but not
                // yet sent may be lost.
                ThreadSend?.Abort();
                ThreadSend = null;
                Dispose();
                CacheClient?.Stop();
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
        internal override void Send(ValueItem msg)
        {
            SendCollection.Add(msg);
        }

        private Message GetMessage(ValueItem msg)
        {
            byte[] msgbytes = GetBytes(msg);
            // msg.Key becomes the message topic and 100 is the message code; the body is the value
            // serialized by GetBytes.
            return new Message(msg.Key, 100, msgbytes, DateTime.Now);
        }
        /// <summary>
        /// 转 byte[]
        /// </summary>
        /// <param name="item">数据项</param>
        /// <returns>byte[]</returns>
        private byte[] GetBytes(ValueItem item)
        {
            // JSON is encoded as UTF-8, which matches RecieveMsgCollection's decoding on the
            // receive side.
            var json = JsonHelper.JsonSerialize(item);
            return Encoding.UTF8.GetBytes(json);
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Clears the producer and config references and disposes the cache client.
            SendCollection?.Dispose();
            _producer = null;
            Config = null;
            CacheClient.Dispose();
        }
        #endregion
    }
}
