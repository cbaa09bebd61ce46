/*
 * Abstract base for settings specific to one channel type, serialized through BaseJsonConverter;
 * each subclass supplies ClassType.
 */
using ZALVIRIO.SCADA.Common.Repository;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.IOCore.Channel
{
    /// <summary>
    /// 通道独有的配置，如串口的配置项
    /// </summary>
    [JsonConverter(typeof(BaseJsonConverter<ChannelExConfig>))]
    public abstract class ChannelExConfig
    {
        public abstract string ClassType { get; set; }
    }
}
