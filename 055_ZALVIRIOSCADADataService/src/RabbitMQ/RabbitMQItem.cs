/*
 * Binds one tag to RabbitMQ queues. Its Topic names the send queue and the routing key on the
 * topic exchange, and ConsumerTopic names the queue it is fed from. Init registers the item with
 * RabbitMQChannel according to RWModel and hooks the send client's connect event, which
 * republishes the tag's current value after every connect; Stop removes that hook. Durable,
 * Exclusive and AutoDelete apply to whichever queues the channel declares for the item.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Diapatcher;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using System;

namespace ZALVIRIO.SCADA.DataService.RabbitMQ
{
    public class RabbitMQItem : TopicItem
    {
        private RabbitMQChannel _channel;
        /// <summary>
        /// Not serialized, so every loaded item starts with the shared exchange name below.
        /// </summary>
        [JsonIgnore]
        public string ExchangeName { get; set; } = RmqExChangeName;
        public const string RmqExChangeName = "MELLARIAExchange";
        public override string ClassType
        {
            get
            {
                return typeof(RabbitMQItem).FullName + "," + typeof(RabbitMQItem).Assembly.ManifestModule.Name;
            }
            set { }
        }

        /// <summary>
        /// Example: SendTopic "MELLARIA" and FullName "Line1.Temp" give "MELLARIA.Line1.Temp".
        /// </summary>
        [JsonIgnore]
        internal override string DefaultTopic
        {
            get
            {
                return (((DataLink as GroupLink)?.LinkConfig as RabbitMQLinkConfig)?.SendTopic + "." + FullName);
            }
        }

        [JsonIgnore]
        internal string ConsumerTopic
        {
            get
            {
                // Without a topic template format, the receive queue is ReceiveTopic plus the full
                // name: DefaultTopic and Line1.Temp give DefaultTopic.Line1.Temp. When the link
                // config is missing, the prefix becomes empty and the result is .Line1.Temp. With
                // a template, the receive name equals Topic.
                if (this.Template == null || string.IsNullOrEmpty(this.Template?.TopicTemplate?.Format))
                {
                    return (((DataLink as GroupLink)?.LinkConfig as RabbitMQLinkConfig)?.ReceiveTopic + "." + FullName);
                }
                else
                {
                    return Topic;
                }
            }
        }

        [JsonIgnore]
        internal string RoutingKey
        {
            get
            {
                // The routing key equals the queue name, which lets a publish with key Topic reach
                // the queue bound under it.
                return Topic;
            }
        }
        public bool Durable { get; set; }
        public bool Exclusive { get; set; }
        public bool AutoDelete { get; set; }

        internal override void Init(DataLink link)
        {
            base.Init(link);
            _channel = ((GroupLink)link).Channel as RabbitMQChannel;
            if (string.IsNullOrEmpty(this.FullTagPath) || this.Tag == null)
            {
                return;
            }
            if (RWModel == ReadOnlyStr || RWModel == ReadWriteStr)
            {
                // Send items are keyed by Topic and receive items by ConsumerTopic, matching how
                // RabbitMQChannel and RabbitMQSendClient look them up.
                if (!_channel.SendItems.ContainsKey(Topic))
                {
                    _channel.SendItems.Add(Topic, this);
                }
                // SendClient must already exist at this point; RabbitMQChannel.Init creates it.
                _channel.SendClient.OnConnect += MqttClient_OnConnect;
            }
            if (RWModel == WriteOnlyStr || RWModel == ReadWriteStr)
            {
                if (!_channel.ReceiveItems.ContainsKey(ConsumerTopic))
                {
                    _channel.ReceiveItems.Add(ConsumerTopic, this);
                }
            }
        }
        internal override void Start(DataLink link)
        {
            if (string.IsNullOrEmpty(this.FullTagPath) || this.Tag == null)
            {
                return;
            }
            base.Start(link);
        }
        internal override void Stop()
        {
            base.Stop();
            try
            {
                if (RWModel == ReadOnlyStr || RWModel == ReadWriteStr)
                {
                    if (_channel != null && _channel.SendClient != null)
                    {
                        _channel.SendClient.OnConnect -= MqttClient_OnConnect;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
            _channel = null;
        }
        private void MqttClient_OnConnect(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.FullTagPath) || this.Tag == null)
            {
                return;
            }
            // A snapshot of value, quality and timestamps is sent on each connect, so the broker
            // gets the current state without waiting for a change.
            DispatchValue dispatchValue = new DispatchValue()
            {
                TagPath = this.Tag.FullName,
                Vale = this.Tag.Value,
                TriggerTime = DateTime.Now,
                QualityStamp = this.Tag.QualityStamp,
                TimeStamp = this.Tag.TimeStamp
            };
            this.InvokeSend(dispatchValue);
        }
    }
}
