namespace ZALVIRIO.SCADA.Gateway.Monitor
{
    /// <summary>
    /// These are monitor thresholds. Frequency and rise-times are the same quantities ListenMonitor
    /// reads from ListenerCheckConfig.
    /// </summary>
    public class MonitorConfig
    {
        /// <summary>
        /// 递增的文件大小
        /// </summary>
        public int FileIncrease { get; set; }
        /// <summary>
        /// 递增的文件流量
        /// </summary>
        public int FileIncrsFlow { get; set; }
        /// <summary>
        /// 监控内存时间
        /// </summary>
        public double MonitorMemoryFrequency { get; set; }
        /// <summary>
        /// 内存溢出报警
        /// </summary>
        public int MemoryRiseTimes { get; set; }
        /// <summary>
        /// 监控是否自动启动
        /// </summary>
        public int AutoStart { get; set; }

        public bool Check { get; set; }

    }
}
