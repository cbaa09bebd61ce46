using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Resource
{
    /// <summary>
    ///     邮件资源 (the SMTP account mail is sent from)
    /// </summary>
    public class EmailResource : BaseObject
    {
        /// <summary>
        ///     发件邮箱账号
        /// </summary>
        public string AccountNumber { get; set; }

        /// <summary>
        ///     密码 (DES, see ResourceHelper)
        /// </summary>
        public string Password { get; set; }

        public string ServerIP { get; set; }

        public int Port { get; set; } = 25;

        public bool EnableSSL { get; set; }

        public override string ClassType { get; set; } = "EmailResource";
    }
}
