/*
 * Binds one tag to an MQTT topic on its group link's channel. Start checks RWModel and may hook
 * the client's OnConnect, so the current tag value is published on each connect, and may register
 * the topic in the channel's ItemDictionary and TopicAndQos, so the client subscribes and routes
 * received values to this item. Outgoing values go through the channel with this item's
 * PublishQosLevel and Retain, and Stop removes the OnConnect hook.
 */
using System;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Diapatcher;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.DataService.Mqtt
{
    public class MqttItem : TopicItem
    {
        /// <summary>
        /// 客户端类型
        /// </summary>
        public override string ClassType
        {
            // Fixed to this type's full name and module file name; the setter discards assigned
            // values.
            get {  return typeof(MqttItem).FullName + "," + typeof(MqttItem).Assembly.ManifestModule.Name; }
            set {  }
        }

        [JsonIgnore]
        internal override string DefaultTopic
        {
            // Turns the dotted full name into a topic path, for example Area.Line.Tag into
            // Area/Line/Tag; it is null when FullName is null.
            get { return FullName?.Replace('.', '/'); }
        }

        private MqttChannel _channel;

        public bool Retain { get; set; }
        /// <summary>
        /// 发布质量等级
        /// at most once  - 0  最多交付
        /// at least once  - 1  最小交付
        /// exactly once  - 2  同时交付
        /// </summary>
        public byte PublishQosLevel { get; set; }

        /// <summary>
        /// 订阅质量等级 mqtt5.0新特性
        /// </summary>
        public byte SubQosLevel { get; set; }

        internal override void Start(DataLink link)
        {
            base.Start(link);
            _channel = (link as GroupLink).Channel as MqttChannel;

            // Without a tag path or a resolved tag, the item neither hooks OnConnect nor registers
            // a topic.
            if (string.IsNullOrEmpty(this.FullTagPath))
            {
                return;
            }

            if (this.Tag == null)
            {
                return;
            }

            try
            {
                // Items whose RWModel is not WriteOnlyStr publish their tag value whenever the
                // client connects.
                if (Tag != null && this.RWModel != WriteOnlyStr)
                {
                    _channel.MqttClient.OnConnect += MqttClient_OnConnect;
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            // Items with ReadOnlyStr stop here and are never subscribed.
            if (this.RWModel == ReadOnlyStr)

            {

                return;

            }


            // The first item to register a topic keeps it; later items with the same topic neither
            // replace it nor change its subscription QoS.
            if (_channel.TopicAndQos.ContainsKey(Topic)||_channel.ItemDictionary.ContainsKey(Topic))
            {
                return;
            }
            _channel.ItemDictionary.Add(Topic, this);
            _channel.TopicAndQos.Add(Topic, SubQosLevel);
        }

        internal override  void Stop()

        {

            base.Dispose();

            if (_channel.MqttClient != null)

            {

                _channel.MqttClient.OnConnect -= MqttClient_OnConnect;

            }

        }


        /// <summary>
        /// Errors, including a DataLink that is not a GroupLink with an MqttChannel, are swallowed
        /// and only traced.
        /// </summary>
        internal override  void Send(ValueItem valueItem)
        {
            try
            {
           
            
            ((MqttChannel)((GroupLink)this.DataLink).Channel).Send(valueItem,PublishQosLevel,Retain);
            }
            catch
            {
                Logger.Trace("send mqttMessage failure!");
            }
        }
        
        /// <summary>
        /// 客户端连接成功触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MqttClient_OnConnect(object sender, EventArgs e)
        {

            // Each connect dispatches the tag's current value, so the broker gets the latest value
            // after every reconnect.
            DispatchValue dispatch = new DispatchValue()
            {

                Vale        = this.Tag.Value,

                TriggerTime = DateTime.Now

            };



            InvokeSend(dispatch);
        }
    }
}
