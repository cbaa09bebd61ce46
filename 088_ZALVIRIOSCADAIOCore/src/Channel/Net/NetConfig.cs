/*
 * Holds one end of a network channel: address, port, protocol (TCP by default) and role (Server by
 * default). Only a config flagged IsLocalConfig derives IsUseLocalIp and IsUseLocalPort from its
 * Ip and Port. Setting that flag replays both setters, so the derived flags follow the values
 * already stored.
 */
using Newtonsoft.Json;
using System.Net.Sockets;
using System.Text;

namespace ZALVIRIO.SCADA.IOCore.Channel.Net
{
    public class NetConfig : ChannelExConfig
    {
        private string _ip;
        private int _port;
        private bool _isLocalConfig;

        public string Ip
        {
            get => _ip;
            set
            {
                _ip = value;
                // Checks the value just stored; a non-local config always ends with IsUseLocalIp
                // false.
                if (IsLocalConfig && !string.IsNullOrWhiteSpace(Ip))
                {
                    IsUseLocalIp = true;
                }
                else
                {
                    IsUseLocalIp = false;
                }
            }
        }

        public int Port
        {
            get => _port;
            set
            {
                _port = value;
                // Port 0 means no fixed local port.
                if (IsLocalConfig && _port != 0)
                {
                    IsUseLocalPort = true;
                } else
                {
                    IsUseLocalPort = false;
                }
            }
        }

        public ProtocolType ProtocolType { get; set; }

        /// <summary>
        /// Role is written to JSON even when it equals the enum's default value.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public NetRole Role { get; set; }

        [JsonIgnore]
        public bool IsLocalConfig
        {
            get => _isLocalConfig;
            set
            {
                _isLocalConfig = value;
                Ip = _ip;
                Port = _port;
            }
        }

        /// <summary>
        /// 是否使用本机IP(仅客户端用，因为服务端只能用本机)
        /// </summary>
        [JsonIgnore]
        public bool IsUseLocalIp { get; set; }

        /// <summary>
        /// 是否使用本机端口(客户端随机端口，服务端规定端口)
        /// </summary>
        [JsonIgnore]
        public bool IsUseLocalPort { get; set; }

        public override string ClassType
        {
            get => typeof(NetConfig).FullName + "," + typeof(NetConfig).Assembly.ManifestModule.Name;
            // The setter ignores its value, so deserialized data cannot change the reported type.
            set { }
        }

        public NetConfig()
        {
            ProtocolType = ProtocolType.Tcp;
            Role = NetRole.Server;
        }


        /// <summary>
        /// A null Ip appends nothing, so an unset config prints ":0".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(_ip);
            sb.Append(":");
            sb.Append(_port);
            return sb.ToString();
        }

    }
}
