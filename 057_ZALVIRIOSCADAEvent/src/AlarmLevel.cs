namespace ZALVIRIO.SCADA.Event
{
    /// <summary>
    /// Values are separate bits, 1, 2, 4, 8 and 16, so levels can be combined as masks; Serious is
    /// 0x10, which is 16.
    /// </summary>
    public enum AlarmLevel
    {
        /// <summary>
        /// 提示
        /// </summary>
        Info = 0x0001,
        /// <summary>
        /// 次要
        /// </summary>
        Minor = 0x0002,
        /// <summary>
        /// 中级
        /// </summary>
        Medium = 0x0004,
        /// <summary>
        /// 主要
        /// </summary>
        Major = 0x0008,
        /// <summary>
        /// 严重
        /// </summary>
        Serious = 0x0010
    }
}
