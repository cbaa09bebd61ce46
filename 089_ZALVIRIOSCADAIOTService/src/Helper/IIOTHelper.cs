using System;
using System.Collections.Concurrent;

namespace ZALVIRIO.SCADA.IOTService.Helper
{
    /// <summary>
    /// Broker addresses ("host:port") of the MQTT links, by MQTT client id.
    /// </summary>
    public static class IIOTHelper
    {
        private static readonly ConcurrentDictionary<string, string> MqttAddresses = new ConcurrentDictionary<string, string>();

        public static void SetMqttAddress(string mqttId, string address)
        {
            MqttAddresses[mqttId ?? string.Empty] = address;
        }

        public static string GetMqttAddress(string mqttId)
        {
            if (MqttAddresses.TryGetValue(mqttId ?? string.Empty, out var address))
            {
                return address;
            }
            throw new Exception("未找到MQTT连接：" + mqttId);
        }
    }
}
