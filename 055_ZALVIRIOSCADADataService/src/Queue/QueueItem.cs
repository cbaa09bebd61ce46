/*
 * Describes a queue-backed data item and derives its two topics from the link's queue
 * configuration: a publish topic built from SendTopic and a consume topic built from ReceiveTopic,
 * each joined to the item's FullName with a dot. When a topic template format is set, the consume
 * topic is Topic instead. On Start, items that may be written register their consume topic in the
 * producer channel's topic map, which the receive side uses to route incoming values back to the
 * item. If the channel already has a receive client, the item also subscribes to the topic
 * straight away.
 */
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.DataService.Queue
{
    /// <summary>
    /// 队列数据项
    /// </summary>
    public class QueueItem : TopicItem
    {
        #region 属性
        /// <summary>
        /// 类型
        /// </summary>
        public override string ClassType { get => typeof(QueueItem).FullName + "," + typeof(QueueItem).Assembly.ManifestModule.Name; set { } }

        /// <summary>
        /// 默认广播主题
        /// </summary>
        [JsonIgnore]
        internal override string DefaultTopic
        {
            get
            {
                // For example, SendTopic "MELLARIA" and FullName "Dev1.Temp" give
                // "MELLARIA.Dev1.Temp". If the link is not a GroupLink or its config is not a
                // QueueLinkConfig, the null-conditional yields null and concatenation treats it as
                // empty, giving ".Dev1.Temp".
                return (((this.DataLink as GroupLink)?.LinkConfig as QueueLinkConfig)?.SendTopic + "." + FullName);
            }
        }
        /// <summary>
        /// 默认消费主题
        /// </summary>
        [JsonIgnore]
        internal string ConsumerTopic
        {
            get
            {
                // A template with a non-empty format means Topic already holds the resolved name,
                // so the receive topic is derived only when no such format exists.
                if (Template == null || string.IsNullOrEmpty(Template?.TopicTemplate?.Format))
                {
                    return (((this.DataLink as GroupLink)?.LinkConfig as QueueLinkConfig)?.ReceiveTopic + "." + FullName);
                }
                return Topic;
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 启动
        /// </summary>
        /// <param name="link">通道</param>
        internal override void Start(DataLink link)
        {
            base.Start(link);
            // Items with no tag path, no tag or read-only access never receive values from the
            // queue, so they register nothing.
            if (string.IsNullOrEmpty(FullTagPath)) { return; }
            if (Tag == null) { return; }
            if (RWModel == ReadOnlyStr) { return; }
            if (RWModel == WriteOnlyStr || RWModel == ReadWriteStr)
            {
                // Precondition: the item's link must be a GroupLink whose Channel is a
                // QueueProducerChannel; the as-cast otherwise yields null and the next line
                // dereferences it.
                var _queueProducerProtocol = ((this.DataLink as GroupLink).Channel as QueueProducerChannel);
                // The first item registered for a topic keeps it; later items with the same
                // consume topic are not added and will not receive values.
                if (!string.IsNullOrEmpty(ConsumerTopic) && !_queueProducerProtocol.ConsumerTopicManager.ContainsKey(ConsumerTopic))
                {
                    _queueProducerProtocol.ConsumerTopicManager.Add(ConsumerTopic, this);
                    // The channel subscribed the topics it knew when it started, before the items.
                    _queueProducerProtocol.ReceiveClient?.Subscribe(ConsumerTopic);
                }
            }
        }
        #endregion
    }
}
