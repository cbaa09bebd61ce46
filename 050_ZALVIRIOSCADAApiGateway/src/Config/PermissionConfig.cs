/*
 * Holds the administrator account and turns a short admin password into a 32-character lowercase
 * MD5 hex string when it is assigned. LastUser and LastPsw are excluded from Newtonsoft JSON
 * serialization, so only the admin fields and the shared settings persist.
 */
using System;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Text;

namespace ZALVIRIO.SCADA.ApiGateway.Config
{
    public class PermissionConfig : BaseConfig
    {
        private string _adminUser = "SysAdmin";
        private string _adminPsw = " e3afed0047b08059d0fada10f400c1e5";

        public event EventHandler UserChanged;

        public PermissionConfig()
        { }

        [JsonIgnore]
        public string LastUser { get; set; }

        [JsonIgnore]
        public string LastPsw { get; set; }

        public string AdminUser
        {
            get { return _adminUser; }
            set
            {
                if (_adminUser != value)
                {
                    _adminUser = value;
                }
            }
        }

        public string AdminPsw
        {
            get { return _adminPsw; }
            set
            {
                if (_adminPsw != value)
                {
                    // Values of 32 or more characters are stored unchanged; a shorter value, for
                    // example "abc", is replaced by its 32-character hash.
                    _adminPsw = value.Length > 31 ? value : Md5Password(value);
                }
            }
        }

        private string Md5Password(string str)
        {
            if(str is null)return null;
            if(str.Length==32) return str;

            // Encoding.Default depends on the platform, so passwords with non-ASCII characters can
            // hash differently on different systems.
            byte[] b = Encoding.Default.GetBytes(str);
            // 加密对象
            MD5 md5 = new MD5CryptoServiceProvider();
            // 加密
            byte[] md5Byte = md5.ComputeHash(b);
            // The 16 hash bytes print as dash-separated hex pairs; removing the dashes and
            // lowering the case gives 32 hex characters.
            string md5Str = BitConverter.ToString(md5Byte).Replace("-", "").ToLower();
            return md5Str;
        }
    }
}
