namespace ZALVIRIO.SCADA.IOCore.Device
{
    /// <summary>
    /// 枚举定义：保存标签写入工作模式
    /// </summary>
    public enum WorkModel
    {
        /// <summary>
        /// 追加模式，不覆盖以前已经存在的文件
        /// </summary>
        Append,

        /// <summary>
        /// 重建模式，覆盖以前已经存在的文件
        /// </summary>
        CreateNew,

        /// <summary>
        /// 监控进程
        /// </summary>
        MonitorProcess
    }
}
