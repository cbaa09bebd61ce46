using System.Collections.Generic;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Helper;

namespace ZALVIRIO.SCADA.SuperSocket.Message
{
    /// <summary>
    /// One message on the link: optional headers and a text content (often JSON).
    /// Key is set only on the link's own frames (heartbeats).
    /// </summary>
    public class MessageRequestInfo
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Key { get; set; }

        public Dictionary<string, string> Headers { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// The content read as JSON; default when there is no content.
        /// </summary>
        public T GetObject<T>()
        {
            if (string.IsNullOrEmpty(Content)) return default(T);
            return JsonHelper.JsonDeserialize<T>(Content);
        }
    }
}
