using System;
using System.Net.Http;
using System.Text;
using ZALVIRIO.EdgeGateway;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.EdgeGateway.Helper
{
    /// <summary>
    /// Calls to a service node: POST http://ip:port/apigateway/{service}/{method} (or
    /// /apigateway/{method} without a service) with a JSON body, the same scheme as 050's PostHelper.
    /// </summary>
    public static class ApiHelper
    {
        private static readonly HttpClient Client = new HttpClient() { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        public static ApiResponse ApiError(string message)
        {
            return new ApiResponse() { IsSuccess = false, Message = message };
        }

        public static ApiRequest ApiRequest(object[] paras, string token)
        {
            return new ApiRequest() { Paras = paras, Token = token };
        }

        /// <summary>
        /// Never null: a failed call gives ApiError with the reason.
        /// </summary>
        public static ApiResponse Post<TReq>(string service, string methodName, TReq body, string ip, int port, int timeout)
        {
            try
            {
                return PostCore<ApiResponse>(service, methodName, body, ip, port, timeout) ?? ApiError("无应答");
            }
            catch (Exception e)
            {
                return ApiError(e.Message);
            }
        }

        /// <summary>
        /// null when the node does not answer.
        /// </summary>
        public static T Post<T>(string methodName, object body, string ip, int port, int timeout)
        {
            try
            {
                return PostCore<T>(string.Empty, methodName, body, ip, port, timeout);
            }
            catch (Exception e)
            {
                Logger.Debug(e.Message);
            }
            return default(T);
        }

        private static T PostCore<T>(string service, string methodName, object body, string ip, int port, int timeout)
        {
            var url = string.IsNullOrEmpty(service)
                ? $"http://{ip}:{port}/apigateway/{methodName}"
                : $"http://{ip}:{port}/apigateway/{service}/{methodName}";
            using (var cts = new System.Threading.CancellationTokenSource(timeout))
            {
                var content = new StringContent(JsonHelper.JsonSerialize(body), Encoding.UTF8, "application/json");
                var response = Client.PostAsync(url, content, cts.Token).Result;
                response.EnsureSuccessStatusCode();
                return JsonHelper.JsonDeserialize<T>(response.Content.ReadAsStringAsync().Result);
            }
        }
    }
}
