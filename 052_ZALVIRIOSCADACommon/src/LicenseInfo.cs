using System;

namespace ZALVIRIO.SCADA.Common
{
    /// <summary>
    ///  许可证信息
    /// </summary>
    public class LicenseInfo
    {
        /// <summary>
        /// 许可证授权证书激活时间
        /// </summary>
        public DateTime ActiveTime { set; get; }

        /// <summary>
        /// 许可证有效时间(天数)
        /// </summary>
        public int? Interval { set; get; }

        /// <summary>
        /// 最大点数限制
        /// </summary>
        public int? MaxTagCount { set; get; }

        /// <summary>
        /// 有效期（激活时间+有效天数）
        /// </summary>
        public DateTime? ExpiryTime { set; get; }

        /// <summary>
        /// 最大用户数量
        /// </summary>
        public int? MaxUserCount { set; get; }

        /// <summary>
        /// 最大设备数量
        /// </summary>
        public int? MaxDeviceCount { set; get; }
    }
}
