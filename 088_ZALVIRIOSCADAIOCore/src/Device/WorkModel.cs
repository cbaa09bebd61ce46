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
        MonitorProcess,

        // The file-analysis drivers' own modes. FileAnalysisDevice follows one growing file only
        // under MonitorProcess; under each of these it reads every file of the folder once and
        // moves it to the history folder.
        FileAnalysisByReadOnce,
        ANALYSIS_MODEL,
        PassiveTakeOver,
        Compression,
        ScheduleTask
    }
}
