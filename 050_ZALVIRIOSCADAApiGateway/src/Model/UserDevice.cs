using System;

namespace ZALVIRIO.SCADA.ApiGateway.Model
{
    /// <summary>
    /// Ties a user id to a device IP and a session key, with activation, expiry and creation times.
    /// </summary>
    public class UserDevice
    {
        /// <summary>
        /// 设备ID
        /// </summary>
        public int UserDeviceID { get; set; }
        /// <summary>
        /// 设备IP
        /// </summary>
        public string IP { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserId { get; set; }
        /// <summary>
        /// 激活时间
        /// </summary>
        public DateTime ActiveTime { get; set; }
        /// <summary>
        /// 过期时间
        /// </summary>
        public DateTime ExpiredTime { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        public int DeviceType { get; set; }
        /// <summary>
        /// 会话Key
        /// </summary>
        public string SessionKey { get; set; }
    }
}
