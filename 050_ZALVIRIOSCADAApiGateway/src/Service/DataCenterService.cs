namespace ZALVIRIO.SCADA.ApiGateway.Service
{
    using System.Linq;
    using ZALVIRIO.SCADA.ApiCommon.Common;
    using ZALVIRIO.SCADA.ApiCommon.Info;
    using ZALVIRIO.SCADA.ApiGateway.Config;
    using ZALVIRIO.SCADA.ApiGateway.Model;
    using ZALVIRIO.SCADA.ApiGateway.Service.Webapi;

    /// <summary>
    /// What the edges report about themselves (EdgeBaseInfo and devices) and the list of edges
    /// for the management app.
    /// </summary>
    public class DataCenterService : BaseService<DataCenterService>
    {
        protected override bool Init()
        {
            return true;
        }

        public override void InitConfig(BaseConfig config)
        {
        }

        public override bool Start()
        {
            IsRunning = true;
            return true;
        }

        public override bool Stop()
        {
            IsRunning = false;
            return true;
        }

        public override bool Restart()
        {
            return true;
        }

        /// <summary>
        /// Updates a registered edge (found by Ip and Port) with its reported state and devices.
        /// </summary>
        [ApiService]
        public ApiResponse SyncEdgeInfo(EdgeGatewayInfo info)
        {
            if (info == null || !EdgeInfoService.Instance.Edge_Pairs.TryGetValue(EdgeInfoService.GetKey(info.Ip, info.Port), out var edge))
            {
                return ApiHelper.ApiErrorInvoke("边缘节点未注册!");
            }
            edge.EdgeBaseInfo = info.EdgeBaseInfo;
            if (info.DeviceInfos_Pairs != null) edge.DeviceInfos_Pairs = info.DeviceInfos_Pairs;
            return new ApiResponse() { IsSuccess = true, Data = true };
        }

        [ApiService]
        public ApiResponse GetEdgeInfos()
        {
            var edges = EdgeInfoService.Instance.Edge_Pairs.Values.ToList();
            var infos = new EdgeInfos() { EdgeGateways = edges, DeviceInfos = edges.SelectMany(m => m.DeviceInfos_Pairs.Values).ToList() };
            return new ApiResponse() { IsSuccess = true, Data = infos };
        }
    }
}
