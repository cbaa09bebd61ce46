using System;

namespace ZALVIRIO.SCADA.ApiGateway.Service.Webapi
{
    using Newtonsoft.Json;

    /// <summary>
    /// API服务端接受请求信息体.
    /// </summary>
    public class RpcResponse
    {
        /// <summary>
        /// 数据.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public object Data { get; set; }

        /// <summary>
        /// 时间戳.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// 请求Id.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public string RequestId { get; set; }

        /// <summary>
        /// 是否成功.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public bool IsSuccess { get; set; }

        /// <summary>
        /// 异常.
        /// </summary>
        public Error Error { get; set; }
    }

    /// <summary>
    /// API服务端调用异常信息.
    /// </summary>
    public class Error
    {
        /// <summary>
        /// 异常信息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 内部异常信息
        /// </summary>
        public string InnerError { get; set; }

        /// <summary>
        /// 异常码暂定401
        /// </summary>
        public int Code { get; set; }
    }
}
