/*
 * An MES resource reached through a remote Web API: the server URL and a timeout in seconds, on
 * top of the shared credentials.
 */
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Resource.MesResource
{
    /// <summary>
    ///     远程WebApi服务接口
    /// </summary>
    public class MesUrlResource : BaseMesResourceItem
    {
        public MesUrlResource()
        {
            // The Url (0) tag lets the converter recreate a MesUrlResource.
            MesResourceType = MesResourceType.Url;
        }

        /// <summary>
        ///     Web服务器Url
        /// </summary>
        [JsonProperty]
        public string MesServerUrl { get; set; }

        /// <summary>
        ///     超时时间(单位：秒)
        /// </summary>
        [JsonProperty]
        public int ExpirationTime { get; set; }
    }
}
