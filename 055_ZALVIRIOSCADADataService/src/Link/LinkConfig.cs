using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.DataService
{
    /// <summary>
    /// A data link's settings. ClassType names the config class and ChannelType the channel class
    /// a group link creates for it ("Namespace.Type,File.dll").
    /// </summary>
    public abstract class LinkConfig
    {
        public abstract string ClassType { get; set; }

        public virtual string ChannelType { get; set; }

        /// <summary>
        /// The configuration tool's view for this link.
        /// </summary>
        [JsonIgnore]
        public virtual string DevType { get; set; }

        /// <summary>
        /// A link whose config is not enabled is not started.
        /// </summary>
        public bool Enable { get; set; }
    }
}
