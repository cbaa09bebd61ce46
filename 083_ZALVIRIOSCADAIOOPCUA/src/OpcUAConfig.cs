/*
 * Holds the settings for one OPC UA device connection, serialized with Json.NET. It covers the
 * endpoint parts that UAUrl joins into an opc.tcp address, the login mode with its credentials,
 * the security options, the read and write package limits, and whether values arrive by
 * subscription or by polling. ToString builds a one-line summary from the same fields and masks
 * the secrets.
 */
using Newtonsoft.Json;
using Opc.Ua;
using ZALVIRIO.SCADA.IOCore.Device;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.OPCUA
{
    public class OpcUAConfig : ProtocolConfig
    {
        public override string ClassType
        {
            // The type name plus the assembly's module name identifies the concrete config class.
            // The setter ignores assigned values, so the getter always reports this class.
            get => typeof(OpcUAConfig).FullName + "," + typeof(OpcUAConfig).Assembly.ManifestModule.Name;
            set { }
        }

        /// <summary>
        /// 服务器地址
        /// </summary>
        public string ServerHost { get; set; }="127.0.0.1";
       
        /// <summary>
        /// LoginMode decides which credential fields matter: UserName and Password for User,
        /// CertPath and CertKey for Certificate. The device passes CertKey as the certificate
        /// file's password.
        /// </summary>
        public LoginMode LoginMode { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string CertPath { get; set; }
        public string CertKey { get; set; }
        /// <summary>
        /// Of these security settings, the device only copies UseSecurity onto its client.
        /// </summary>
        public bool UseSecurity { get; set; }
        public MessageSecurityMode MessageSecurityMode { get; set; }
        public Policy SecurityPolicy { get; set; } 

        /// <summary>
        /// 单次读取最大点数
        /// </summary>
        public int MaxPackageLength { get; set; } = 100;

        /// <summary>
        /// 单词写入最大点数
        /// </summary>
        public int MaxWritePackateLength { get; set; } = 20;



        /// <summary>
        /// 采集模式 订阅 定时批量读
        /// </summary>
        public UpdateType UpdateType { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        public string Port { get; set; }

        /// <summary>
        /// 服务器名称
        /// </summary>
        public string UAServerName { get; set; } = string.Empty;

        /// <summary>
        /// Computed from ServerHost, Port and UAServerName, so it is left out of JSON. With a blank
        /// UAServerName the address ends at the port; otherwise "/" and the name follow.
        /// </summary>
        [JsonIgnore]
        public string UAUrl => $"opc.tcp://{ServerHost}:{Port}{(string.IsNullOrWhiteSpace(UAServerName) ? string.Empty : "/" + UAServerName)}";

        /// <summary>
        /// 显示用
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Each login mode appends the URL once, plus whichever credential fields are set,
            // joined by commas. Password and CertKey are shown masked.
            var sb = new StringBuilder();
            if (this.LoginMode == LoginMode.Anonymous)
            {
                sb.Append(UAUrl);
            }
            if (this.LoginMode == LoginMode.Certificate)
            {
                // For any pair of CertPath and CertKey exactly one of these four checks matches,
                // so the URL is appended once.
                if (string.IsNullOrEmpty(CertPath) && !string.IsNullOrEmpty(CertKey))
                {
                    sb.Append(UAUrl);
                    sb.Append(",");
                    sb.Append("******");
                }
                if (string.IsNullOrEmpty(CertKey) && !string.IsNullOrEmpty(CertPath))
                {
                    sb.Append(UAUrl);
                    sb.Append(",");
                    sb.Append(CertPath);
                }
                if (!string.IsNullOrEmpty(CertKey) && !string.IsNullOrEmpty(CertPath))
                {
                    sb.Append(UAUrl);
                    sb.Append(",");
                    sb.Append(CertPath);
                    sb.Append(",");
                    sb.Append("******");
                }
                if (string.IsNullOrEmpty(CertPath) && string.IsNullOrEmpty(CertKey))
                {
                    sb.Append(UAUrl);
                }
            }
            if (this.LoginMode == LoginMode.User)
            {
                // The same four-way split as for certificates; only the user name is shown in
                // clear.
                if (string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Password))
                {
                    sb.Append(UAUrl);
                    sb.Append(",");
                    sb.Append("******");
                }
                if (string.IsNullOrEmpty(Password) && !string.IsNullOrEmpty(UserName))
                {
                    sb.Append(UAUrl);
                    sb.Append(",");
                    sb.Append(UserName);
                }
                if (!string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Password))
                {
                    sb.Append(UAUrl);
                    sb.Append(",");
                    sb.Append(UserName);
                    sb.Append(",");
                    sb.Append("******");
                }
                if (string.IsNullOrEmpty(UserName) && string.IsNullOrEmpty(Password))
                {
                    sb.Append(UAUrl);
                }
            }
            // A string format is shown only when it is not UTF8, and the update type always ends
            // the summary after a comma.
            if (StringFormat != StringFormat.UTF8)
            {
                sb.Append(StringFormat);
            }
            sb.Append(",");
            sb.Append(UpdateType.ToString());
            return sb.ToString();
        }

        /// <summary>
        /// The device re-encodes text values through this format before writing them; UTF8 falls to
        /// the converter's default case and leaves text unchanged.
        /// </summary>
        public StringFormat StringFormat { get; set; } = StringFormat.UTF8;
    }
}
