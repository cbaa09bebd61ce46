/*
 * Declares the enums that name the central-server services and a server's connection status.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.EdgeGateway.Config;
using ZALVIRIO.SCADA.EdgeGateway.Model;
using ZALVIRIO.SCADA.Helper;

namespace ZALVIRIO.SCADA.EdgeGateway.Helper
{
    public enum ServerService
    {
        RegisterCenterService,
        DataCenterService,
        HealCheckService,
        ClusterService
    }
    /// <summary>
    /// 连接状态
    /// </summary>
    public enum ServerStatus
    {
        /// <summary>
        /// 未知
        /// </summary>
        UnKnow = 0,
        /// <summary>
        /// 已连接
        /// </summary>
        Connect,
        /// <summary>
        /// 未连接
        /// </summary>
        DisConnect
    }
}
