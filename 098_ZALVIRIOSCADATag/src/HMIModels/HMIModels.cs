/*
 * JSON models for an HMI response: a code plus a data page with a total count and a list of
 * entities, each carrying properties.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Tag.HMIModels
{
    public class Entity
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// Children reuses Entity, so entities nest into a tree of any depth.
        /// </summary>
        [JsonProperty("children")]
        public List<Entity> Children { get; set; }
        [JsonProperty("properties")]
        public List<EntityProperty> Properties { get; set; }
    }

    public class HMIData
    {
        [JsonProperty("totalCount")]
        public int TotalCount { get; set; }
        [JsonProperty("items")]
        public List<Entity> Items { get; set; }
    }

    public class ResponseBody
    {
        [JsonProperty("code")]
        public int Code { get; set; }
        [JsonProperty("data")]
        public HMIData Data { get; set; }
    }
}
