using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOTService.Model
{
    /// <summary>
    /// One entity in an upload (UploadData.Models): the entity id and its property values by pid,
    /// the same "id"/"ps" shape a propertyupdate order carries.
    /// </summary>
    public class UploadDetail
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("ps")]
        public Dictionary<string, object> Ps { get; set; } = new Dictionary<string, object>();
    }
}
