/*
 * Pairs one value with the QoS level and retain flag that Scan uses to publish it.
 */
using ZALVIRIO.SCADA.DataService.Mqtt;

namespace ZALVIRIO.SCADA.DataService.Mqtt
{
    public class MqttMsg : IValueItemMsg
    {
       
        /// <summary>
        /// mqtt包装
        /// </summary>
        public ValueItem ValueItem { get; set; }

        /// <summary>
        /// qos等级：0，1，2
        /// </summary>
        public byte QosLevel { get; set; }

        /// <summary>
        /// 保留消息
        /// </summary>
        public bool Retain { get; set; }
        
        /// <summary>
        /// Retain is not set here and defaults to false; SendMessage assigns it before queuing.
        /// </summary>
        public MqttMsg(ValueItem value, byte qosLevel = 0)
        {
            ValueItem = value;
            QosLevel  = qosLevel;
        }
    }
}
