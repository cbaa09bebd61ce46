/*
 * Internal class declared with no members, so it carries no behavior.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Service
{
    class MqttService
    {
    }
}
