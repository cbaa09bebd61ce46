/*
 * Describes one module's history-storage setup: which database to write to and what to subscribe
 * to. IsEmpty reports whether enough is set to use it.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Database;
using ZALVIRIO.SCADA.HDA.Common;
using ZALVIRIO.SCADA.HDA.Model;

namespace ZALVIRIO.SCADA.HDA
{
    public class DataSource : IIsEmpty
    {
        public string ModuleName { get; set; }

        public DatabaseConfig DatabaseConfig { get; set; }

        public SubscribeSource SubscribeSource { get; set; }

        [JsonIgnore]
        public Strategies Strategies { get; set; }

        public bool IsEmpty()
        {
            // Any missing part makes the source count as empty, including a subscribe source that
            // reports itself empty. Strategies is not checked here and, being JsonIgnore, is not
            // saved to JSON.
            return string.IsNullOrWhiteSpace(ModuleName)
                || DatabaseConfig == null
                || DatabaseConfig.Config == null
                || SubscribeSource == null
                || SubscribeSource.IsEmpty();
        }
    }
}
