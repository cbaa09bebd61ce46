/*
 * Holds the connection, security and topic settings that RabbitMQChannel copies into its
 * ConnectionFactory. The defaults target a broker on this machine at port 5672, using the guest
 * account and virtual host /. SendTopic and ReceiveTopic prefix item names to form default queue
 * names, IsPushAlarm turns on alarm publishing, and IsLinkRMQStatus names a project tag that
 * mirrors the connection state.
 */
using System;
using Newtonsoft.Json;
using RabbitMQ.Client.Framing;
using ZALVIRIO.SCADA.Common.Diapatcher;
using ZALVIRIO.SCADA.Common.Helper;

namespace ZALVIRIO.SCADA.DataService.RabbitMQ
{
    public class RabbitMQLinkConfig : BaseCacheConfig
    {
        public string SendTopic { get; set; } = "MELLARIA";
        public string ReceiveTopic { get; set; } = "DefaultTopic";
        public const int RabbitMQDefaultPort = 5672;
        public bool TopologyRecoveryEnabled { get; set; } = true;
        /// <summary>
        /// Milliseconds, handed straight to the factory.
        /// </summary>
        public int RequestedConnectionTimeout { get; set; } = 30000;
        /// <summary>
        /// Wait between automatic recovery attempts; it applies when AutomaticRecoveryEnabled is
        /// set.
        /// </summary>
        public TimeSpan NetworkRecoveryInterval { get; set; } = TimeSpan.FromSeconds(5); 
        /// <summary>
        /// Defaults to this machine's IPv4 address.
        /// </summary>
        public string HostName { get; set; } = AddressIPUtil.GetLocalIPV4();

        public bool AutomaticRecoveryEnabled { get; set; } = true;

        public int Port { get; set; } = RabbitMQDefaultPort;

        public ushort RequestedHeartbeat { get; set; } = 60;

        public string Password { get; set; } = "guest";

        public string UserName { get; set; } = "guest";

        public string VirtualHost { get; set; } = "/";

        public bool SslEnable { get; set; }

        public string SslServerName { get; set; }

        public string SslCertificatePath { get; set; }

        /// <summary>
        /// Both stay 0 unless configured and are passed to the factory unchanged.
        /// </summary>
        public ushort RequestedChannelMax { get; set; }
        public uint RequestedFrameMax { get; set; }

        public bool UseBackgroundThreadsForIO { get; set; }

        public bool IsPushAlarm { get; set; }

        public string IsLinkRMQStatus { get; set; }

        public override string ClassType
        {
            get
            {
                return typeof(RabbitMQLinkConfig).FullName + "," + typeof(RabbitMQLinkConfig).Assembly.ManifestModule.Name;
            }
            set { }
        }

        /// <summary>
        /// Names RabbitMQChannel in the same FullName,module form that ClassType uses.
        /// </summary>
        public override string ChannelType
        {
            get
            {
                return typeof(RabbitMQChannel).FullName + "," + typeof(RabbitMQChannel).Assembly.ManifestModule.Name;
            }
            set { }
        }

        [JsonIgnore]
        public override string DevType
        {
            get { return "ZALVIRIO.SCADA.DataServiceConfig.View.RabbitMQView,ZALVIRIO.SCADA.DataServiceConfig.dll"; }
            set { }
        }
    }
}
