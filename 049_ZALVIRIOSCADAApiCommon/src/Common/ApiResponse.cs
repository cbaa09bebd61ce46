/*
 * Response envelope with a success flag, a message and a payload.
 */
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.ApiCommon.Common
{
    public class ApiResponse
    {
        /// <summary>
        /// Json.NET deserialization throws if IsSuccess is missing.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public bool IsSuccess { get; set; } = false;

        public string Message { get; set; }

        public object Data { get; set; }
    }
}
