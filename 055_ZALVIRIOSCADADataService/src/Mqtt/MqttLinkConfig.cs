/*
 * Holds the settings for one MQTT link: broker address and port, credentials, client id and an
 * optional TLS certificate file. ClassType, ChannelType and DevType return fixed strings and
 * ignore assignments. GetCertFileFullPath resolves the certificate path against the project
 * directory, and Connect uses it to build the TLS options.
 */
namespace ZALVIRIO.SCADA.DataService.Mqtt
{
    using System;
    using System.IO;
    using Newtonsoft.Json;
    using ZALVIRIO.SCADA.Common;
    using ZALVIRIO.SCADA.Common.Log;

    /// <summary>
    /// MQTT链路配置
    /// </summary>
    public class MqttLinkConfig:BaseCacheConfig
    {
        public override string ClassType
        {
            // Returns a fixed string made of the type's full name and its module file name; the
            // setter ignores values.
            get { return typeof(MqttLinkConfig).FullName + "," + typeof(MqttLinkConfig).Assembly.ManifestModule.Name; }
            set { }
        }

        public override string ChannelType
        {
            // Points the link at MqttChannel, using the same name and module format.
            get { return typeof(MqttChannel).FullName + "," + typeof(MqttChannel).Assembly.ManifestModule.Name; }
            set { }
        }

        [JsonIgnore]
        public override string DevType
        {
            // JsonIgnore keeps this value out of the serialized config; it is a fixed string.
            get { return "ZALVIRIO.SCADA.DataServiceConfig.View.MqttConfigView,ZALVIRIO.SCADA.DataServiceConfig.dll"; }
            set { }
        }

        /// <summary>
        /// 服务端IP
        /// </summary>
        public string Ip { get; set; }
        /// <summary>
        /// 端口号，默认是1883
        /// </summary>
        public int Port { get; set; } = 1883;
        /// <summary>
        /// 账号
        /// </summary>
        public string BrokerCount { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string BrokerPassword { get; set; }
        /// <summary>
        /// 同一个IP服务端 ClientId需唯一
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// 证书文件路径
        /// </summary>
        public string CertFilePath { get; set; }

        /// <summary>
        /// 是否启用证书确认
        /// </summary>
        public bool IsCertify { get; set; }

        /// <summary>
        /// 链路状态标签
        /// </summary>
        public string IsLinkMQTTStatus { get; set; }

        /// <summary>
        /// 获取证书文件全路径
        /// </summary>
        /// <returns></returns>
        public string GetCertFileFullPath()
        {
            // CertFilePath must not be null; both slash kinds become the platform separator, so
            // certs\ca.crt becomes certs/ca.crt on Linux.
            var filepath = CertFilePath.Replace("\\", Path.DirectorySeparatorChar.ToString())
                .Replace("/", Path.DirectorySeparatorChar.ToString());
            var project = ServerHostManager.GetServerHost().Project;
            // A rooted path, or a missing project, returns the normalized path unchanged;
            // otherwise a project directory /opt/proj gives /opt/proj/certs/ca.crt.
            if (project == null || Path.IsPathRooted(filepath))
            {
                return filepath;
            }
            return Path.Combine(project.ProjectDir.Replace("\\", Path.DirectorySeparatorChar.ToString())
                .Replace("/", Path.DirectorySeparatorChar.ToString()),filepath);
        }

        /// <summary>
        /// 证书文件是否存在
        /// </summary>
        /// <returns></returns>
        public bool IsCertFilePathValid()
        {
            // Checks only that the resolved file exists, not that it holds a readable certificate.
            return File.Exists(GetCertFileFullPath());
        }
    }

}
