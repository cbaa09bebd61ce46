/*
 * Holds connection settings for an OPC UA client and renders the endpoint URL, plus the
 * credentials of the chosen login mode, as one comma-separated string. Defaults point at the local
 * host with a timeout value of 1000 and logging off.
 */
namespace SCADA.OpcUa
{
    using System.Text;

    public class OpcUaConfig
    {
        /// <summary>
        /// OPC UA服务端的主机地址。
        /// </summary>
        public string ServerHost { get; set; } = "127.0.0.1";

        /// <summary>
        /// OPC UA服务端的设备名称。
        /// </summary>
        public string UAServerName { get; set; } = string.Empty;

        /// <summary>
        /// 超时时间。
        /// </summary>
        public int Timeout { get; set; } = 1000;

        /// <summary>
        /// 登录方式。
        /// </summary>
        public LoginMode LoginMode { get; set; }

        /// <summary>
        /// OPC UA服务端的用户名。
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// OPC UA服务端的密码。
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 证书的路径。
        /// </summary>
        public string CertPath { get; set; }

        /// <summary>
        /// 证书的秘钥。
        /// </summary>
        public string CertKey { get; set; }

        /// <summary>
        /// 是否启用安全策略。
        /// </summary>
        public bool UseSecurity { get; set; }

        /// <summary>
        /// 安全策略。
        /// </summary>
        public Policy SecurityPolicy { get; set; }

        /// <summary>
        /// OPC UA服务端的端口。
        /// </summary>
        public string Port { get; set; }

        /// <summary>
        /// OPC UA 服务端Url。
        /// </summary>
        public string UAUrl { get; set; }

        /// <summary>
        /// 是否输出日志信息。
        /// </summary>
        public bool OutputLog { get; set; } = false;
        public string LogPath { get; set; } = @"D:\";

        /// <summary>
        /// Builds the string from UAUrl and the fields that belong to LoginMode; every result ends
        /// with a comma, and a mode matching none of the three checks yields just ",".
        /// </summary>
        public override string ToString()
        {
            var configstr = new StringBuilder();
            if (this.LoginMode == LoginMode.Anonymous)
            {
                // Anonymous login adds only the URL, so UAUrl "U" gives "U,".
                configstr.Append(UAUrl);
            }

            if (this.LoginMode == LoginMode.Certificate)
            {
                // The four certificate checks are mutually exclusive, so exactly one runs: only a
                // key gives "U,key,", only a path gives "U,path,", both give "U,path,key," and
                // neither gives "U,".
                if (string.IsNullOrEmpty(this.CertPath) && !string.IsNullOrEmpty(this.CertKey))
                {
                    configstr.Append(UAUrl);
                    configstr.Append(",");
                    configstr.Append(this.CertKey);
                }
                if (string.IsNullOrEmpty(this.CertKey) && !string.IsNullOrEmpty(this.CertPath))
                {
                    configstr.Append(UAUrl);
                    configstr.Append(",");
                    configstr.Append(this.CertPath);
                }

                if (!string.IsNullOrEmpty(this.CertKey) && !string.IsNullOrEmpty(this.CertPath))
                {
                    configstr.Append(UAUrl);
                    configstr.Append(",");
                    configstr.Append(this.CertPath);
                    configstr.Append(",");
                    configstr.Append(this.CertKey);
                }

                if (string.IsNullOrEmpty(this.CertPath) && string.IsNullOrEmpty(this.CertKey))
                {
                    configstr.Append(UAUrl);
                }
            }

            if (this.LoginMode == LoginMode.User)
            {
                // User mode follows the same pattern: both name and password give "U,name,pass,",
                // only one gives the URL and that value, and neither gives "U,".
                if (string.IsNullOrEmpty(this.UserName) && !string.IsNullOrEmpty(this.Password))
                {
                    configstr.Append(UAUrl);
                    configstr.Append(",");
                    configstr.Append(this.Password);
                }
                if (string.IsNullOrEmpty(this.Password) && !string.IsNullOrEmpty(this.UserName))
                {
                    configstr.Append(UAUrl);
                    configstr.Append(",");
                    configstr.Append(this.UserName);
                }

                if (!string.IsNullOrEmpty(this.UserName) && !string.IsNullOrEmpty(this.Password))
                {
                    configstr.Append(UAUrl);
                    configstr.Append(",");
                    configstr.Append(this.UserName);
                    configstr.Append(",");
                    configstr.Append(this.Password);
                }

                if (string.IsNullOrEmpty(this.UserName) && string.IsNullOrEmpty(this.Password))
                {
                    configstr.Append(UAUrl);
                }
            }
            // The trailing comma is appended in every case, even when UAUrl is null, since
            // StringBuilder.Append adds nothing for a null string.
            configstr.Append(",");
            return configstr.ToString();
        }
    }
}
