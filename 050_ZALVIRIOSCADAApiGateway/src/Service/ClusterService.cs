namespace ZALVIRIO.SCADA.ApiGateway.Service
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using ZALVIRIO.SCADA.ApiCommon.Common;
    using ZALVIRIO.SCADA.ApiGateway.Config;
    using ZALVIRIO.SCADA.ApiGateway.Helper;
    using ZALVIRIO.SCADA.ApiGateway.Service.Webapi;
    using ZALVIRIO.SCADA.Common.Helper;

    /// <summary>
    /// Cluster configuration of this node for the edges (PointGetConfig/PointSetConfig/PointSaveConfig,
    /// keys "ServerInfos[i].Ip" or property paths) and the management app (GetConfig/SaveConfig).
    /// </summary>
    public class ClusterService : BaseService<ClusterService>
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

        [ApiService]
        public ApiResponse PointGetConfig()
        {
            return new ApiResponse() { IsSuccess = true, Data = ApiGatewayService.Instance.GetConfig() };
        }

        /// <summary>
        /// Applies the values to the live configuration; the services take them on restart.
        /// </summary>
        [ApiService]
        public ApiResponse PointSetConfig(Dictionary<string, string> config)
        {
            var live = ApiGatewayService.Instance.GetConfig();
            if (config == null || !config.Any()) return ApiHelper.ApiErrorInvoke("配置为空!");
            try
            {
                if (config.Keys.Any(m => m.Contains("ServerInfo")))
                {
                    live.ServerInfos = ServerInfoAnalysis.ConvertToServerInfo(live.ServerInfos, config);
                }
                foreach (var item in config.Where(m => !m.Key.Contains("ServerInfo")))
                {
                    var obj = ReflectionHelper.GetValueByPath(live, item.Key);
                    if (obj == null) continue;
                    ReflectionHelper.SetValueByPath(live, item.Key, Convert.ChangeType(item.Value, obj.GetType()));
                }
            }
            catch (Exception e)
            {
                return ApiHelper.ApiErrorInvoke(e.Message);
            }
            return new ApiResponse() { IsSuccess = true, Data = true };
        }

        /// <summary>
        /// PointSetConfig, then writes ApiGateway.config.
        /// </summary>
        [ApiService]
        public ApiResponse PointSaveConfig(Dictionary<string, string> config)
        {
            var rs = PointSetConfig(config);
            if (!rs.IsSuccess) return rs;
            return SaveConfig(ApiGatewayService.Instance.GetConfig());
        }

        /// <summary>
        /// Answers first, then restarts the node (the restart stops the listener of this call).
        /// </summary>
        [ApiService]
        public ApiResponse PointRestartService()
        {
            Task.Run(() => ApiGatewayService.Instance.Restart());
            return new ApiResponse() { IsSuccess = true, Data = true };
        }

        [ApiService]
        public ApiResponse GetConfig()
        {
            return PointGetConfig();
        }

        [ApiService]
        public ApiResponse SaveConfig(ApiGatewayConfig config)
        {
            try
            {
                ApiGatewayService.Instance.SaveConfig(config);
                return new ApiResponse() { IsSuccess = true, Data = true };
            }
            catch (Exception e)
            {
                return ApiHelper.ApiErrorInvoke(e.Message);
            }
        }
    }
}
