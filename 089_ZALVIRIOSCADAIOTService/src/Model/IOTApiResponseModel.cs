/*
 * Generic JSON-RPC style reply: Result holds the typed payload, and Error stays an untyped object
 * for any error body.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZALVIRIO.SCADA.IOTService.Model
{
    public class IOTApiResponseModel<T>
    {
        [JsonProperty("result")]
        public T Result { get; set; }
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("error")]
        public object Error { get; set; }
        [JsonProperty("jsonrpc")]
        public string JsonRpc { get; set; }
    }
}
