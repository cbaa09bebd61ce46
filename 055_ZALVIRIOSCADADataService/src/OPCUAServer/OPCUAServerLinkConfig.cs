/*
 * Holds the settings of an OPC UA server data link and names the channel and view types to build
 * for it.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.DataService.Cache;

namespace ZALVIRIO.SCADA.DataService.OPCUAServer
{
    /// <summary>
    /// OPC UA服务端链接配置
    /// </summary>
    public class OPCUAServerLinkConfig : BaseCacheConfig
    {
        #region 公其它配置

        public override string ClassType
        {
            // Type names are computed from the code and their setters discard input, so a loaded
            // configuration cannot change which types are used.
            get { return typeof(OPCUAServerLinkConfig).FullName + "," + typeof(OPCUAServerLinkConfig).Assembly.ManifestModule.Name; }
            set { }
        }

        public override string ChannelType
        {
            get { return typeof(OPCUAServerChannel).FullName + "," + typeof(OPCUAServerChannel).Assembly.ManifestModule.Name; }
            set { }
        }

        [JsonIgnore] public override string DevType
        {
            get { return "ZALVIRIO.SCADA.DataServiceConfig.View.OPCUAServerView,ZALVIRIO.SCADA.DataServiceConfig.dll"; }
            set { }
        }

        #endregion

        /// <summary>
        /// 连接属性：用户名
        /// </summary>
        public string UserName { get; set; } 

        /// <summary>
        /// 连接属性：密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// JsonIgnore keeps the certificate path and key out of serialized configuration.
        /// </summary>
        [JsonIgnore]
        public string CertPath { get; set; }

        [JsonIgnore]
        public string CertKey { get; set; }

        /// <summary>
        /// Stays 7777 when loaded JSON omits the port.
        /// </summary>
        public int Port{ get; set; } = 7777;

        public OPCUAServerLinkConfig()
        {
            Enable = false;
        }
    }
}
