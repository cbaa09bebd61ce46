namespace ZALVIRIO.SCADA.ApiGateway.Service
{
    using System;
    using System.Linq;
    using System.Net.Http;
    using System.Text;
    using ZALVIRIO.SCADA.ApiCommon.Common;
    using ZALVIRIO.SCADA.ApiCommon.Info;
    using ZALVIRIO.SCADA.ApiGateway.Config;
    using ZALVIRIO.SCADA.ApiGateway.Helper;
    using ZALVIRIO.SCADA.Common.Helper;

    /// <summary>
    /// Forwards a call to an edge's DataService WebAPI (/dataService/webapi/{module}/{action}, or
    /// /DataService/WebApi/{action} without a module) and hands back its answer.
    /// </summary>
    public class ApiProxyService : BaseService<ApiProxyService>
    {
        private ApiProxyConfig _config;
        private PostHelper _postHelper;

        protected override bool Init()
        {
            _postHelper = new PostHelper(Logger);
            return true;
        }

        public override void InitConfig(BaseConfig config)
        {
            _config = config as ApiProxyConfig;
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

        public object Invoke(string edgeName, string module, string action, object paras)
        {
            return Invoke(EdgeInfoService.Instance.FindEdge(edgeName), module, action, paras);
        }

        /// <summary>
        /// Routes by a device the edges reported (key, FullName or AssetsCode).
        /// </summary>
        public object DeviceInvoke(string deviceId, string module, string action, object paras)
        {
            var edge = EdgeInfoService.Instance.Edge_Pairs.Values.FirstOrDefault(e => e.DeviceInfos_Pairs.Any(d => d.Key == deviceId
                || d.Value?.FullName == deviceId || d.Value?.AssetsCode == deviceId));
            return Invoke(edge, module, action, paras);
        }

        private object Invoke(EdgeGatewayInfo edge, string module, string action, object paras)
        {
            if (_config != null && !_config.Enable) return ApiHelper.ApiErrorInvoke("Api代理服务未启用!");
            if (edge == null) return ApiHelper.ApiErrorInvoke("没有找到边缘节点!");
            object rs = string.IsNullOrEmpty(module)
                ? Post($"http://{edge.Ip}:{edge.Port}/DataService/WebApi/{action}", paras)
                : _postHelper.PostEdge<object>(module, action, paras, edge.Ip, edge.Port);
            return rs ?? ApiHelper.ApiErrorInvoke("边缘节点无响应!");
        }

        private object Post(string url, object paras)
        {
            try
            {
                using (var client = new HttpClient() { Timeout = TimeSpan.FromMilliseconds(_config?.Timeout > 0 ? _config.Timeout : 5000) })
                {
                    var body = new StringContent(JsonHelper.JsonSerialize(paras), Encoding.UTF8, "application/json");
                    var response = client.PostAsync(url, body).Result;
                    response.EnsureSuccessStatusCode();
                    return JsonHelper.JsonDeserialize<object>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception e)
            {
                Logger.Warn(e.Message);
            }
            return null;
        }
    }
}
