using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.Mqtt
{
    /// <summary>
    /// Broker settings for the device: host, port, login and update mode. ServerName is passed as
    /// the login user name when connecting.
    /// </summary>
    public class MqttConfig : ProtocolConfig
    {
        public override string ClassType { 
            get 
            { 
                // Type name plus module file name, so the type can be located again by name; the
                // setter ignores assigned values.
                return typeof(MqttConfig).FullName + "," + typeof(MqttConfig).Assembly.ManifestModule.Name; 
            }
            set
            { 
            }
        }
        /// <summary>
        /// 服务器host
        /// </summary>
        public string ServerHost { get; set; }
        /// <summary>
        /// 服务器端口
        /// </summary>
        public int Port { get; set; } = 1883;
        /// <summary>
        /// 更新方式 订阅/轮询 (订阅订阅主题可变,轮询主题固定读取主题固定的tag)
        /// </summary>
        public UpdateType UpdateType { get; set; }
        /// <summary>
        /// 服务器名称
        /// </summary>
        public string ServerName { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }
        public string ClientId { get; set; }
        public string ClientID { get; set; }

        public override string ToString()
        {
            // Both host and user are needed for the full form; with only one set, a labelled
            // single value is shown, and with neither, null.
            if (string.IsNullOrEmpty(ServerHost) || string.IsNullOrEmpty(ServerName))
            {
                if (string.IsNullOrEmpty(ServerHost) && !string.IsNullOrEmpty(ServerName))
                {
                    return "用户:" + ServerName;
                }
                if (string.IsNullOrEmpty(ServerName) && !string.IsNullOrEmpty(ServerHost))
                {
                    return "服务器: " + ServerHost;
                }

                return null;
            }

            // Joins host, user and a masked password with commas, so the password is not shown in the text.
            return ServerHost + "," + ServerName + "," + (string.IsNullOrEmpty(Password) ? Password : "******");
        }
    }
}
