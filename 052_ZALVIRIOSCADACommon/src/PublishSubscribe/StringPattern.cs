namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    /// <summary>
    /// 字符串匹配模式
    /// </summary>
    public enum StringPattern
    {
        /// <summary>
        /// 字符相等模式
        /// </summary>
        StringPattern,

        /// <summary>
        /// 通配匹配模式
        /// </summary>
        WildCardPattern,

        /// <summary>
        /// 正则匹配模式
        /// </summary>
        RegexPattern
    }
}
