namespace SCADA.LogAnalysis
{
    using System;
    using System.IO;

    /// <summary>
    /// 监听器。
    /// 监听指定的文件夹下满足指定条件的文件创建，更新，删除情况。
    /// </summary>
    public abstract class Watcher : IDisposable
    {
        /// <summary>
        /// 日志捕获事件。
        /// </summary>
        public abstract event EventHandler<FileSystemEventArgs> LogCaptrued;
        /// <summary>
        /// 释放资源。
        /// </summary>
        public abstract void Dispose();

        protected bool IsDisposed { get; set; }
    }
}
