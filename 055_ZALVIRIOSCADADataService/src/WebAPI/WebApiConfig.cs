/*
 * Holds the web API link's settings: the listening address and port, the message format, and the
 * fixed type names that identify the class and its configuration view.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.SuperSocket;
using System.Runtime.Serialization;

namespace ZALVIRIO.SCADA.DataService.WebAPI
{
    /// <summary>
    /// WebApi链路配置
    /// </summary>
    public class WebApiConfig : LinkConfig
    {
        public override string ClassType
        {
            get
            {
                // Built from the type's full name and its module file name. The empty setter keeps
                // deserialized or assigned values from changing it.
                return typeof(WebApiConfig).FullName + "," + typeof(WebApiConfig).Assembly.ManifestModule.Name;
            }
            set { }
        }
        /// <summary>
        /// 通道类型
        /// </summary>
        public override string ChannelType { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public override string DevType
        {
            get
            {
                // The view type is fixed and is excluded from JSON, so it is never read from or
                // written to saved configuration.
                return "ZALVIRIO.SCADA.DataServiceConfig.View.WebApiView,ZALVIRIO.SCADA.DataServiceConfig.dll";
            }
            set { }
        }

        public int Port { get; set; } = DefaultPortInfos.DefaultWebApi;

        public string Ip { get; set; } = "127.0.0.1";

        public string Formatter { get; set; } = "Json";

        public WebApiConfig()
        {
            // A new link is enabled by default.
            Enable = true;
        }
    }
}
