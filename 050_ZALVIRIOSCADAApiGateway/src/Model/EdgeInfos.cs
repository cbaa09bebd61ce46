/*
 * Data holder that pairs a list of edge gateways with a list of device records. Both lists are
 * null until they are assigned.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Model
{
    using ZALVIRIO.SCADA.ApiCommon.Info;
    using System.Collections.Generic;

    public class EdgeInfos
    {
        public List<EdgeGatewayInfo> EdgeGateways { get; set; }

        public List<DeviceInfo> DeviceInfos { get; set; }
    }
}
