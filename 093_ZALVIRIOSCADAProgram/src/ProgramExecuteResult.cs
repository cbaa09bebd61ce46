/*
 * Serializable record of one program run, mapped by Newtonsoft.Json to the lowercase names in its
 * attributes. The timestamps are longs, and the result and message are strings.
 */
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Program
{
    public class ProgramExecuteResult
    {
        [JsonProperty("ts")]
        public long Ts { get; set; }

        [JsonProperty("programId")]
        public string ProgramId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("fullPath")]
        public string FullPath { get; set; }

        [JsonProperty("startTs")]
        public long StartTs { get; set; }

        [JsonProperty("stopTs")]
        public long StopTs { get; set; }

        [JsonProperty("result")]
        public string Result { get; set; }

        [JsonProperty("msg")]
        public string Msg { get; set; }
    }
}
