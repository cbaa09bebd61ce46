/*
 * Root of the redundancy settings that RedundancyServer loads from and saves to JSON; it holds the
 * enabled flag and the service and communication groups.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.RDDC.Model
{
    /// <summary>
    /// Rddc设置类
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class RDDCSettings : BaseObject
    {
        private ProvidedServices _providedServices;
        private Communication _communication;

        /// <summary>
        /// 冗余是否启用
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool Enabled { get; set; }

        /// <summary>
        /// 冗余提供的服务记录，可以通过这些记录知道当前主机工程的状态
        /// </summary>
        [JsonProperty]
        public ProvidedServices ProvidedServices
        {
            // A child created here gets Parent set to this settings object. One assigned through
            // the setter keeps its own Parent, and RedundancyServer.Init fills that in when it is
            // null.
            get { return _providedServices ?? (_providedServices = new ProvidedServices { Parent = this }); }
            set { _providedServices = value; }
        }

        /// <summary>
        /// IP地址和端口设置
        /// </summary>
        [JsonProperty]
        public Communication Communication
        {
            get { return _communication ?? (_communication = new Communication { Parent = this }); }
            set { _communication = value; }
        }

        /// <summary>
        /// 冗余设置构造函数
        /// </summary>
        public RDDCSettings()
        {
            Name = "RDDCSettings";
        }
    }
}
