using Newtonsoft.Json;
using System;

namespace ZALVIRIO.SCADA.IOTService.Model
{
    /// <summary>
    /// Per-point change-report settings plus runtime state kept between reports.
    /// </summary>
    public class ReportMode
    {
        /// <summary>
        /// 变动上报方式
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 变动上报间隔
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// 死区值
        /// </summary>
        public decimal? Deadband { get; set; }

        /// <summary>
        /// 上次的值（不会被序列化）
        /// </summary>
        [JsonIgnore]
        public object Value { get; set; }

        /// <summary>
        /// 上次上传时间（不会被序列化）
        /// </summary>
        [JsonIgnore]
        public DateTime UploadDate { get; set; } = DateTime.MinValue;
    }
}
