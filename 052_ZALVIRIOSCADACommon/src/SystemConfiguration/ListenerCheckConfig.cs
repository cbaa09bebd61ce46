namespace ZALVIRIO.SCADA.Common.SystemConfiguration
{
    /// <summary>
    /// 监听者检测配置
    /// </summary>
    public class ListenerCheckConfig
    {
        /// <summary>
        /// 默认检测
        /// </summary>
        public bool DefaultCheck { get; set; } = false;

        /// <summary>
        /// 是否动态检测内存
        /// </summary>
        public bool DynamicCheckMem { get; set; } = false;

        /// <summary>
        /// 监听内存频率，单位：分钟
        /// </summary>
        public int ListenMemoryFrequency { get; set; } = 10;

        /// <summary>
        /// 监听CPU频率，单位：分钟
        /// </summary>
        public int ListenCpuFrequency { get; set; } = 10;
        /// <summary>
        /// 内存上升次数
        /// </summary>
        public int MemoryRiseTimes { get; set; } = 3;

        /// <summary>
        /// CPU溢出次数
        /// </summary>
        public int CupOverflowTimes { get; set; } = 3;
        /// <summary>
        /// 内存使用上限 MB
        /// </summary>
        public double MemoryLimit { set; get; } = 1536;

        /// <summary>
        /// CPU使用上限 %
        /// </summary>
        public double CpuRateLimit { set; get; } = 90;
    }
}
