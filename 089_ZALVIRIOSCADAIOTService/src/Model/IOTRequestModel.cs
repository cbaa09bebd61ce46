/*
 * Binds an incoming message made of a timestamp, a reporter, a request id and an IOTCooperateType.
 * Its data block carries the payload as a dataType string, a params map and an extra string.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOTService.Enum;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOTService.Model
{
    public class IOTRequestModel
    {
        [JsonProperty("ts")]
        public long Ts { get; set; }
        [JsonProperty("reporter")]
        public string Reporter { get; set; }
        [JsonProperty("requestid")]
        public string RequestID { get; set; }
        [JsonProperty("type")]
        public IOTCooperateType Type { get; set; }
        [JsonProperty("data")]
        public IOTRequestDtlModel Data { get; set; }
    }

    public class IOTRequestDtlModel
    {
        /// <summary>
        /// The JSON key is dataType, although the property is named Type.
        /// </summary>
        [JsonProperty("dataType")]
        public string Type { get; set; }

        [JsonProperty("params")]
        public Dictionary<string,object> Params { get; set; }
        [JsonProperty("extra")]
        public string Extra { get; set; }
    }
}
