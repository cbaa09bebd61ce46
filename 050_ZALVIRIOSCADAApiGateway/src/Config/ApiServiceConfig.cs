/*
 * Service section that has only the shared enable, IP and port settings.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Config
{
    public class ApiServiceConfig:BaseConfig
    { }
}
