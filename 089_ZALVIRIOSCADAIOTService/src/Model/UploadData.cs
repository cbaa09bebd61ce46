/*
 * Upload payload: a dataType tag plus a models list that starts empty rather than null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOTService.Model
{
    public class UploadData
    {
        [JsonProperty("dataType")]
        public string DataType { get; set; }

        [JsonProperty("models")]
        public List<UploadDetail> Models { get; set; } = new List<UploadDetail>();
    }
}
