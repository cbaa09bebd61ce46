/*
 * Common subscription settings, read through SubSettingConvert, which picks the concrete subclass
 * from ClassType.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    [JsonConverter(typeof(SubSettingConvert))]
    public abstract class SubSetting
    {
        public int ExpirationTime { get; set; } = 10;

        public string Source { get; set; }

        public List<string> ObjectPaths { get; set; }

        public List<string> WildCardPatterns { get; set; }

        public List<string> RegexPatterns { get; set; }

        public DataCacheMode DataCacheMode { get; set; }

        public bool IsRddcSubClient { get; set; }

        public bool IsMELLARIASubscribe()
        {
            // True for RDDC subscription clients, or when Source equals the literal or starts with
            // it followed by a space; a null Source fails both text checks.
            return IsRddcSubClient || Source == "MELLARIA" || (Source != null && Source.StartsWith("MELLARIA "));
        }

        public abstract string ClassType { get; set; }
    }
}
