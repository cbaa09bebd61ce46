using Newtonsoft.Json;
using ZALVIRIO.SCADA.Cache.Cfg;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOTService.Model
{
    /// <summary>
    /// Gateway connection and cache settings, loaded from and saved as JSON.
    /// </summary>
    public class IOTConfigModel
    {
        /// <summary>
        /// 是否启用
        /// </summary>
        [JsonProperty("enable")]
        public bool Enable { get; set; }
        /// <summary>
        /// mqtt服务
        /// </summary>
        [JsonProperty("mqttServer")]
        public string MqttServer { get; set; }
        /// <summary>
        /// 网关SN
        /// </summary>
        [JsonProperty("gatewaySN")]
        public string GatewaySN { get; set; }
        /// <summary>
        /// mqtt端口
        /// </summary>
        [JsonProperty("mqttPort")]
        public int MqttPort { get; set; }
        /// <summary>
        /// 账号
        /// </summary>
        [JsonProperty("mqttAccount")]
        public string MqttAccount { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        [JsonProperty("mqttPassword")]
        public string MqttPassword { get; set; }
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty("mqttID")]
        public string MqttID { get; set; }
        /// <summary>
        /// 配置是否被改变，如果被改变，重新连接mqtt
        /// </summary>
        [JsonProperty("isChanged")]
        public bool IsChanged { get; set; }
        /// <summary>
        /// 控制台账号
        /// </summary>
        [JsonProperty("iotAccount")]
        public string IotAccount { get; set; }
        /// <summary>
        /// 控制台密码
        /// </summary>
        [JsonProperty("iotPwd")]
        public string IotPwd { get; set; }

        /// <summary>
        /// 缓存存储路径
        /// </summary>
        [JsonProperty("cacheDir")]
        public string CacheDir { get; set; }

        /// <summary>
        /// 缓存有效期（默认30天）
        /// </summary>
        [JsonProperty("validDays")]
        public int ValidDays { get; set; } = 30;

        /// <summary>
        /// 缓存大小（单位GB，默认20）
        /// </summary>
        [JsonProperty("cacheSize")]
        public long CacheSize { get; set; } = 20;

        /// <summary>
        /// 缓存存储空间使用率阈值
        /// </summary>
        [JsonProperty("maxCacheDiskRate")]
        public int MaxCacheDiskRate { get; set; } = 95;

        /// <summary>
        /// Qos
        /// </summary>
        [JsonProperty("qos")]
        public int Qos { get; set; }

        /// <summary>
        /// 是否启用Loki
        /// </summary>
        [JsonProperty("enableLoki")]
        public bool EnableLoki { get; set; }

        /// <summary>
        ///  上传日志等级
        /// </summary>
        [JsonProperty("logLevels")]
        public List<string> LogLevels { get; set; }
    }
}
