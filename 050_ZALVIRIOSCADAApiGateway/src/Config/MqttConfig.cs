/*
 * MQTT section with only the shared settings; it has internal accessibility.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Config
{
    class MqttConfig:BaseConfig
    {
        
    }
}
