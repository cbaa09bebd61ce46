/*
 * Binds one tag to a topic on an OPC UA server channel and resends the tag's current value
 * whenever the channel's send client connects. Init registers the item in the channel's SendItems
 * and/or ReceiveItems under its Topic, according to RWModel. For readable items it also subscribes
 * to SendClient.OnConnect, and Stop removes that subscription and drops the channel reference. An
 * item without a tag path or tag is never registered or started.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Diapatcher;
using ZALVIRIO.SCADA.Common.Log;
using System;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.DataService.OPCUAServer
{
    public class OPCUAServerAddrItem : TopicItem
    {
        private OPCUAServerChannel _channel;

        /// <summary>
        /// Returns the type's full name plus its module file name; assigned values are ignored, so
        /// the string is always recomputed.
        /// </summary>
        public override string ClassType
        {
            get
            {
                return typeof(OPCUAServerAddrItem).FullName + "," + typeof(OPCUAServerAddrItem).Assembly.ManifestModule.Name;
            }
            set { }
        }
        public string DataType { get; set; } = TypeCode.String.ToString();

        public OPCUAServerAddrItem()
        {
            // Every new item dispatches with the QualityChange pattern.
            DispatcherConfig.DispatcherPattern = DispatcherPattern.QualityChange;
        }
        internal override void Init(DataLink link)
        {
            base.Init(link);
            // The cast throws if link is not a GroupLink; a channel of another type leaves
            // _channel null.
            _channel = ((GroupLink)link).Channel as OPCUAServerChannel;
            if (string.IsNullOrEmpty(this.FullTagPath) || this.Tag == null)
            {
                return;
            }
            if (RWModel == ReadOnlyStr || RWModel == ReadWriteStr)
            {
                // When two items share a topic, the first one registered keeps the slot and later
                // ones are not added.
                if (!_channel.SendItems.ContainsKey(this.Topic))
                {
                    _channel.SendItems.Add(this.Topic, this);
                }
                _channel.SendClient.OnConnect += MqttClient_OnConnect;
            }
            if (RWModel == WriteOnlyStr || RWModel == ReadWriteStr)
            {
                if (!_channel.ReceiveItems.ContainsKey(this.Topic))
                {
                    _channel.ReceiveItems.Add(this.Topic, this);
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
            // Builds a snapshot of the tag's present value, quality and timestamps and sends it,
            // so a reconnecting peer gets current values without waiting for a change.
            if (string.IsNullOrEmpty(this.FullTagPath) || this.Tag == null)
            {
                return;
            }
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
