namespace ZALVIRIO.SCADA.Program.Retry
{
    /// <summary>
    /// Retry settings: Interval is the time between runs and NumberofRetries the retry count.
    /// </summary>
    public class RetryRule
    {
        /// <summary>
        /// 执行间隔
        /// </summary>
        public int Interval { get; set; }
        /// <summary>
        /// 重试次数
        /// </summary>
        public int NumberofRetries { get; set; }
    }
}
