namespace ZALVIRIO.SCADA.IO.MC
{
    /// <summary>
    /// MC协议的各种格式
    /// </summary>
    public enum MCFormats
    {
        /// <summary>
        /// 格式1
        /// </summary>
        Format1 = (int)MCTypes.Format1,
        /// <summary>
        /// 格式4
        /// </summary>
        Format4 = (int)MCTypes.Format4
    }

    /// <summary>
    /// MCFormats takes its values from this internal enum, so Format1 and Format4 are 1 and 4.
    /// Values 2 and 3 are left unused.
    /// </summary>
    internal enum MCTypes
    {
        /// <summary>
        /// 格式1
        /// </summary>
        Format1 = 1,
        //不支持第2个和第3个格式
        /// <summary>
        /// 格式4
        /// </summary>
        Format4 = 4
    }
}
