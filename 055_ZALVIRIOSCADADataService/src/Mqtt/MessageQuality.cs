namespace ZALVIRIO.SCADA.DataService.Mqtt
{
    /// <summary>
    /// MQTT quality-of-service levels, numbered as in the protocol.
    /// </summary>
    public enum MessageQuality
    {
        /// <summary>
        /// 无保证（尽力而为的消息传递）
        /// </summary>
        Qos0 = 0,
        /// <summary>
        /// 至少1次
        /// </summary>
        Qos1 = 1,
        /// <summary>
        /// 仅仅一次
        /// </summary>
        Qos2 = 2
    }
}
