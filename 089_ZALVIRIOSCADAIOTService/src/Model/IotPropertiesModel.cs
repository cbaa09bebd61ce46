/*
 * Describes one property point linked to a tag. It holds the point's data and input types, IoT
 * entity name, point id, current value, and its reporting mode, interval and deadband.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.IOTService.Model
{
    public class IotPropertiesModel
    {
        [JsonProperty("seq")]
        public int Seq { get; set; }
        [JsonProperty("linkTag")]
        public string LinkTag { get; set; }
        [JsonProperty("dataType")]
        public string DataType { get; set; }
        [JsonProperty("inputType")]
        public string InputType { get; set; }
        [JsonProperty("iotEntityName")]
        public string IOTEntityName { get; set; }
        [JsonProperty("iotPointID")]
        public string IOTPointID { get; set; }
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("mode")]
        public string Mode { get; set; }

        [JsonProperty("interval")]
        public int Interval { get; set; }

        [JsonProperty("deadband")]
        public decimal Deadband { get; set; }

        [JsonProperty("curDatetime")]
        public string CurDatetime { get; set; }


        /// <summary>
        /// ITag is never serialized, so it is absent from outgoing JSON and must be set in memory
        /// after deserialization.
        /// </summary>
        [JsonIgnore]
        public IBaseObject ITag { get; set; }
    }
}
