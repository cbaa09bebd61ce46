/*
 * Settings shared by every MES resource kind, serialized with Json.NET through
 * MesConfigJsonConverter, which reads MesResourceType to choose the concrete subclass when
 * reading.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Resource.MesResource
{
    [JsonConverter(typeof(MesConfigJsonConverter))]
    public class BaseMesResourceItem : BaseObject
    {
        /// <summary>
        /// Written even at its default, Url (0), so a Url item still carries the type value the
        /// converter reads back.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public MesResourceType MesResourceType { get; set; }

        /// <summary>
        ///     Web服务器用户名
        /// </summary>
        [JsonProperty]
        public string UserName { get; set; }

        /// <summary>
        ///     Web服务器密码
        /// </summary>
        [JsonProperty]
        public string Password { get; set; }

        public bool ContainTitle { get; set; }
    }
}
