/*
 * Runs one queue link as a data channel that owns a send client, a receive client and a map from
 * consume topic to QueueItem. Init must run first, because Start reads the cached config for its
 * timer period. Start creates each client only if it is missing, starts both, subscribes every
 * topic already in the map, and then polls the producer's connection state into Connection on a
 * timer. Stop disposes the timer, clears the map and stops, disposes and drops both clients, so
 * the next Start builds fresh clients and items must register their topics again.
 */
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.DataService.Queue
{
    /// <summary>
    /// 消息发送通道
    /// </summary>
    public class QueueProducerChannel : BaseDataServiceChannel
    {
        #region 属性
        /// <summary>
        /// 消息通道配置
        /// </summary>
        private QueueLinkConfig _config;
        /// <summary>
        /// 发送客户端
        /// </summary>
        public SendClient SendClient { get; set; }
        /// <summary>
        /// 消费客户端
        /// </summary>
        public ReceiveClient ReceiveClient { get; set; }
        /// <summary>
        /// 消费主题映射表
        /// </summary>
        public Dictionary<string, QueueItem> ConsumerTopicManager = new Dictionary<string, QueueItem>();
        #endregion

        #region 方法
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="dataLink">消息通道</param>
        /// <returns>返回成功，失败</returns>
        public override bool Init(DataLink dataLink)
        {
            base.Init(dataLink);
            // Cached for Start, which reads ReconnectInterval; the cast assumes the link is a
            // GroupLink with a QueueLinkConfig.
            _config = (dataLink as GroupLink).LinkConfig as QueueLinkConfig;
            return true;
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public override void Dispose()
        {
            // Change(-1, -1) halts further callbacks before the timer is disposed; nulling it
            // makes a repeated Dispose or Stop a no-op.
            Timer?.Change(-1, -1);
            Timer?.Dispose();
            Timer = null;
        }
        /// <summary>
        /// 启动消息通道
        /// </summary>
        internal override void Start()
        {
            if (SendClient == null)
            {
                SendClient = new SendClient(DataLink as GroupLink);
            }
            SendClient.Start();
            if (ReceiveClient == null)
            {
                ReceiveClient = new ReceiveClient(DataLink as GroupLink);
            }
            ReceiveClient.Start();
            // Covers only topics registered before Start; items that register later subscribe
            // through ReceiveClient themselves.
            foreach (var topic in ConsumerTopicManager.Keys)
            {
                ReceiveClient.Subscribe(topic);
            }
            // The first check runs after 5000 ms and then every ReconnectInterval seconds; the
            // default of 1 gives 1000 ms. A value of 0 makes the period 0, so the timer fires only
            // once.
            Timer = new Timer(OnTrick, this, 5000, _config.ReconnectInterval * 1000);
        }
        /// <summary>
        /// 检测链接状态
        /// </summary>
        /// <param name="state"></param>
        private void OnTrick(object state)
        {
            // Reads the producer's state by its own name; this needs SendClient.Producer to exist,
            // which SendClient.Start ensures only when SendTopic is set.
            Connection = SendClient.Producer.IsConnection(SendClient.Producer.Name);
        }

        /// <summary>
        /// 停止连接
        /// </summary>
        internal override void Stop()
        {
            Dispose();
            // Clearing the map stops routing of received messages to items until they register
            // again on their next Start.
            ConsumerTopicManager.Clear();
            if (SendClient != null)
            {
                SendClient.Stop();
                SendClient.Dispose();
                SendClient = null;
            }
            if (ReceiveClient != null)
            {
                ReceiveClient.Stop();
                ReceiveClient.Dispose();
                ReceiveClient = null;
            }
        }
        /// <summary>
        /// 发送队列消息
        /// </summary>
        /// <param name="valueItem">队列消息</param>
        internal override void Send(ValueItem valueItem)
        {
            // SendClient only queues the value; the send thread in SendMsgCollection delivers it
            // or caches it.
            SendClient.Send(valueItem);
        }
        #endregion
    }
}
