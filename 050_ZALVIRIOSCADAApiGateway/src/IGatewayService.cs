/*
 * Lifecycle contract for the gateway: start, restart and stop report success as a bool, and the
 * configuration can be loaded and saved.
 */
using ZALVIRIO.SCADA.ApiGateway.Common;

using ZALVIRIO.SCADA.ApiGateway.Config;

namespace ZALVIRIO.SCADA.ApiGateway
{
    public interface IGatewayService
    {
        bool Start();

        bool Restart();

        bool Stop();

        ApiGatewayConfig GetConfig();

        void SaveConfig(ApiGatewayConfig config);
    }
}
