/*
 * Holds the service part of the redundancy settings: the list of service names, the clock-sync
 * options, whether this host is the preferred primary and whether both hosts may serve at once.
 * InstanceContainer copies DefaultPrimary into each handshake it builds. Services and ClockSync
 * are created lazily on read, so they are never null. The boolean flags use
 * DefaultValueHandling.Include, so false is still written to JSON when the serializer omits
 * default values.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.RDDC.Model
{
    /// <summary>
    /// 冗余提供的服务记录
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class ProvidedServices : BaseObject
    {
        private System.Collections.Generic.List<string> _services;
        private ClockSync _clockSync;

        /// <summary>
        /// 服务集合
        /// </summary>
        [JsonProperty]
        public System.Collections.Generic.List<string> Services
        {
            get
            {
                return _services ?? (_services = new System.Collections.Generic.List<string>());
            }
            set
            {
                _services = value;
            }
        }

        /// <summary>
        /// ClockSync is a plain object with no Parent link, unlike the BaseObject settings around
        /// it.
        /// </summary>
        [JsonProperty]
        public ClockSync ClockSync
        {
            get
            {
                return _clockSync ?? (_clockSync = new ClockSync());
            }
            set
            {
                _clockSync = value;
            }
        }

        /// <summary>
        /// 优先主机
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool DefaultPrimary { get; set; }

        /// <summary>
        /// 是否允许两台主机同时提供服务
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool CanTwoPrimaryServices { get; set; }

        public ProvidedServices()
        {
            Name = "ProvidedServices";
        }

        public override string FullName
        {
            get
            {
                // Same path rule as Communication: the parent's FullName, a dot, then
                // ProvidedServices.
                if (Parent != null)
                {
                    return Parent.FullName + "." + Name;
                }
                return Name;
            }
        }
    }

    /// <summary>
    /// 时钟同步
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class ClockSync
    {
        /// <summary>
        /// 时钟同步是否开启
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool Enabled { get; set; }

        /// <summary>
        /// 多久同步一次时钟
        /// </summary>
        public int SyncCycleTime { get; set; }
    }
}
