/*
 * RabbitMQ section using only the shared enable, IP and port settings.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Config
{
    public class RabbitMqConfig : BaseConfig
    {
    }
}
