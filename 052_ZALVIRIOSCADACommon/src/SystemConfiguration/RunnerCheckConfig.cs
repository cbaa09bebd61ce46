namespace ZALVIRIO.SCADA.Common.SystemConfiguration
{
    /// <summary>
    /// 运行时检测配置
    /// </summary>
    public class RunnerCheckConfig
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
        public int MonitorMemoryFrequency { get; set; } = 10;

        /// <summary>
        /// 监听CPU频率，单位：分钟
        /// </summary>
        public int MonitorCpuFrequency { get; set; } = 10;
        /// <summary>
        /// 内存上升次数
        /// </summary>
        public int MemoryRiseTimes { get; set; } = 3;

        /// <summary>
        /// CPU溢出次数
        /// </summary>
        public int CupOverflowTimes { get; set; } = 3;

        /// <summary>
        /// CPU使用上限
        /// </summary>
        public double CpuRateLimit { set; get; } = 30;

        /// <summary>
        /// 内存使用上限 MB
        /// </summary>
        public double MemoryLimit { set; get; } = 1536;

        /// <summary>
        /// 等待停止Runtime的时间(ms),超过，则自动杀掉Runtime进程
        /// </summary>
        public int StopRuntimeWaitingLimit { set; get; } = 30000;
    }
}
