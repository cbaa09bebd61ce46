using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOTService.Enum;
using System;

namespace ZALVIRIO.SCADA.IOTService.Msgs
{
    /// <summary>
    /// 基础消息
    /// </summary>
    public class BaseMessage
    {
        /// <summary>
        /// 时间戳，使用SecondsFromEpoch编码
        /// </summary>
        [JsonProperty("ts")]
        public long Ts { get; set; }

        /// <summary>
        /// 发起方网关SN
        /// </summary>
        [JsonProperty("reporter")]
        public string Reporter { get; set; }
        /// <summary>
        /// 可选，业务流水号，绑定Request和Response消息，平台用作消息定位与RPC响应等环节
        /// </summary>
        [JsonProperty("requestId")]
        public string RequestId { get; set; }
        /// <summary>
        /// 消息类型
        /// </summary>
        [JsonProperty("type")]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public MessageType Type { get; set; }
    }
}
