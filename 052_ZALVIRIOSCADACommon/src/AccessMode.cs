namespace ZALVIRIO.SCADA.Common
{
    /// <summary>访问模式</summary>
    public enum AccessMode
    {
        /// <summary>优先实时值</summary>
        CurrentFirst = 0,

        /// <summary>
        /// 默认值
        /// </summary>
        Default = 1,

        /// <summary>
        /// 实时值
        /// </summary>
        Current = 2,
    }
}
