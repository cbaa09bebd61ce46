using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Tag.HMIModels
{
    /// <summary>
    /// One tag of an HMI entity in SearchProperties' answer.
    /// </summary>
    public class EntityProperty
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("fullName")]
        public string FullName { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("desc")]
        public string Desc { get; set; }
    }
}
