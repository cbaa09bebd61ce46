namespace ZALVIRIO.SCADA.IOCore.Device
{
    /// <summary>
    /// 字符串字的储存类型
    /// </summary>
    public enum StringFormat
    {
        /// <summary>
        /// GB编码
        /// </summary>
        GB2312 = 1,
        /// <summary>
        /// Unicode 编码
        /// </summary>
        Unicode = 2,
        /// <summary>
        /// UTF-8 编码
        /// </summary>
        UTF8 = 3,
        /// <summary>
        /// ASCII
        /// </summary>
        ASCII = 4,
    }
}
