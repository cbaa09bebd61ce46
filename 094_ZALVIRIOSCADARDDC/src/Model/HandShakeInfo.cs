using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.RDDC.Model
{
    /// <summary>
    /// 握手信息
    /// </summary>
    public class HandShakeInfo
    {
        /// <summary>
        /// 启动后经过的时间刻度（当前时间-启动时间）
        /// </summary>
        public long Ticks { get; set; }
        /// <summary>
        /// 主机名
        /// </summary>
        public string HostName { get; set; }
        /// <summary>
        /// 工程状态
        /// </summary>
        public ProjectState State { get; set; }
        /// <summary>
        /// 优先主机
        /// </summary>
        public bool DefaultPrimary { get; set; }
    }
}
