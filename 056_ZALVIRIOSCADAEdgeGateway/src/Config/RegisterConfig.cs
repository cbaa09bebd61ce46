/*
 * Holds the gateway's registration settings, mapped to JSON by Newtonsoft.Json: retry interval,
 * enabled flag, user name, password and the central servers, each a ServerInfo. The constructor
 * sets the default password before deserialization assigns properties, so JSON without a password
 * keeps it.
 */
using Newtonsoft.Json;
using System;
using System.Text;

namespace ZALVIRIO.SCADA.EdgeGateway.Config
{
    public class RegisterConfig
    {
        private string _psw;
        public int RetryInterval { get; set; } = 10000;
        private string _user = "SysAdmin";
        /// <summary>
        /// Include writes Enabled to JSON even when it still holds its default of true.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool Enabled { get; set; } = true;
        public RegisterConfig()
        {
            // _psw has no initializer, so this check passes on every construction.
            if (string.IsNullOrEmpty(Psw))
            {
                Psw = "DEFAULT_PASSWORD_MD5_PLACEHOLDER";
            }
        }
        public ServerInfo[] ServerInfos { get; set; }
        public string UserName
        {
            get
            {
                return _user;
            }
            set
            {
                if (value != _user)
                {
                    _user = value;
                }
            }
        }
        public string Psw
        {
            get
            {
                return _psw;
            }
            set
            {
                if (value != _psw)
                {
                    _psw = value;
                }
            }
        }
        private string Md5Password(string str)
        {
            if (str is null)
                return null;
            // A 32-character string counts as an existing MD5 hex digest and is returned
            // unchanged; otherwise its default-encoding bytes are hashed into lowercase hex
            // without dashes.
            if (str.Length == 32)
                return str;
            var iByte = Encoding.Default.GetBytes(str);
            var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            return BitConverter.ToString(md5.ComputeHash(iByte)).Replace("-", "").ToLower();
        }
    }
    /// <summary>
    /// 中心服务器信息
    /// </summary>
    public class ServerInfo : BaseConfig
    {
        public string Name { get; set; }

        /// <summary>
        /// Token and User are left out of JSON, so they live only at runtime.
        /// </summary>
        [JsonIgnore]
        public string Token { get; set; }

        public int Status { get; set; }

        [JsonIgnore]
        public ZALVIRIO.SCADA.EdgeGateway.Model.LogUser User { get; set; }
    }
}
