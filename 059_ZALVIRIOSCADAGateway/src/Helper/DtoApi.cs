using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Gateway.Model;
using ZALVIRIO.SCADA.SuperSocket.Rpc;

namespace ZALVIRIO.SCADA.Gateway.Helper
{
    /// <summary>
    /// Calls of the IoT platform's HTTP API.
    /// </summary>
    public static class DtoApi
    {
        /// <summary>
        /// Asks the platform service the box registered with (IOTRegisterInfo.AccessNode, an HTTP
        /// URL) for the nodes to connect to: {"code":..,"data":[{"address":"mqtt://host","port":"1883",..}]}.
        /// Null when the platform cannot be reached.
        /// </summary>
        public static AccessNodeResponse GetAccessNode(IOTRegisterInfo info)
        {
            if (string.IsNullOrEmpty(info?.AccessNode))
            {
                return null;
            }
            var response = new WebApi(info.AccessNode.Trim()).GET<AccessNodeResponse>(null);
            if (!response.IsSuccess)
            {
                Logger.Warn("IOT access node request failed: " + response.Error);
                return null;
            }
            return response.Data;
        }
    }
}
