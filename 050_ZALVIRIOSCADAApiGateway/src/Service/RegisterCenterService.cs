/*
 * Registration endpoints for edge nodes, which ApiInvoke exposes through the ApiService attribute.
 * Register clears the device records for the node's IP, pings the node if the configuration asks
 * for it, and then adds the node to the shared EdgeInfoService. UnRegister removes the node by IP.
 * Init sets EdgeServices and InitConfig sets _config; Start and Stop only toggle IsRunning.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Service
{
    using ZALVIRIO.SCADA.ApiCommon.Common;
    using ZALVIRIO.SCADA.ApiCommon.Info;
    using ZALVIRIO.SCADA.ApiGateway.Config;
    using ZALVIRIO.SCADA.Common;
    using System;

    /// <summary>
    /// 注册中心服务.
    /// </summary>
    public class RegisterCenterService : BaseService<RegisterCenterService>
    {
        private EdgeInfoService EdgeServices;

        private RegisterCenterConfig _config;

        /// <summary>
        /// 注册边缘节点.
        /// </summary>
        /// <param name="registerInfo">The registerinfo.</param>
        /// <returns>the result.</returns>
        [Webapi.ApiService]
        public ApiResponse Register(RegisterInfo registerInfo)
        {
            var rs = new ApiResponse();
            // Devices are removed before the ping check, so a registration that fails still drops
            // the devices earlier attached to that IP.
            EdgeServices.RemoveDevices(registerInfo?.Ip);

            // When NeedPing is set and the node does not answer, the response is returned without
            // IsSuccess or Data being set. An exception thrown by Ping becomes a failure response
            // in ApiInvoke.Invoke.
            if (_config.NeedPing && !Helper.NetHelper.Ping(registerInfo.Ip))
            {
                return rs;
            }

            // If AddEdge returns false, the response again comes back without IsSuccess or Data
            // being set.
            if (EdgeServices.AddEdge(registerInfo))
            {
                rs.IsSuccess = true;
                rs.Data = true;
            }

            return rs;
        }

        /// <summary>
        /// unregister an ip.
        /// </summary>
        /// <param name="ip">the ip.</param>
        /// <returns></returns>
        [Webapi.ApiService]
        public ApiResponse UnRegister(string ip)
        {
            var rs = new ApiResponse();

            // RemoveEdge returning false means no edge with that IP was registered, which produces
            // the failure message below.
            if (EdgeServices.RemoveEdge(ip))
            {
                rs.IsSuccess = true;
                rs.Data = true;
                EdgeServices.RemoveEdge(ip);//这里再次执行一次清除动作，以防部分引用没有被移除
            }
            else
            {
                rs.IsSuccess = false;
                rs.Message = "没找到该IP地址的边缘节点的注册信息！";
            }

            return rs;
        }
        protected override bool Init()
        {
            EdgeServices = EdgeInfoService.Instance;
            return true;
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
            throw new NotSupportedException();
        }
        public override void InitConfig(BaseConfig config)
        {
            _config = config as RegisterCenterConfig;
        }
    }
}
