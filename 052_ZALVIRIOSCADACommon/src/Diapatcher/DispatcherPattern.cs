namespace ZALVIRIO.SCADA.Common.Diapatcher
{
    /// <summary>
    /// Numbering starts at 1, so default(DispatcherPattern), which is 0, matches no named member.
    /// </summary>
    public enum DispatcherPattern
    {
        /// <summary>
        /// 特定周期
        /// </summary>
        Timing = 1,

        /// <summary>
        /// 值改变时
        /// </summary>
        Changed = 2,
        
        /// <summary>
        /// 永不
        /// </summary>
        None = 3,

        /// <summary>
        /// 值改变和特定周期
        /// </summary>
        All = 4
        ,QualityChange = 5
    }
}
