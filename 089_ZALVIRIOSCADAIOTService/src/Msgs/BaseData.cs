using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOTService.Enum;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOTService.Msgs
{
    /// <summary>
    /// Data基类
    /// </summary>
    public class BaseData
    {
        /// <summary>
        /// 数据分类
        /// </summary>
        [JsonProperty("dataType")]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public DataType DataType { get; set; }

        /// <summary>
        /// 附加数据，具体类型由BaseData的子类决定
        /// </summary>
        [JsonProperty("extData")]
        public object ExtData { get; set; }

        /// <summary>
        /// 具体参数，由BaseData的子类决定格式
        /// </summary>
        [JsonProperty("params")]
        public Dictionary<string, object> Params { get; set; } = new Dictionary<string, object>();
    }
}
