/*
 * Reports changed files in a directory in once-per-second batches. The FileSystemWatcher's Changed
 * handler adds each full path to a shared queue, skipping paths already queued. A one-shot timer
 * drains that queue, raising LogCaptrued once per path with change type All, and then re-arms
 * itself. Both sides lock the queue, so notifications that arrive during a drain wait until it
 * ends, and subscribers run while the lock is held. Dispose stops the watcher and leaves the timer
 * disarmed.
 */
namespace SCADA.LogAnalysis
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// 文件变更监视器。
    /// </summary>
    public class FileChangeWatcher : Watcher
    {
        /// <summary>
        /// 监视的路径
        /// </summary>
        string WatchPath { get; set; }

        /// <summary>
        /// 日志捕获事件。
        /// </summary>
        public override event EventHandler<FileSystemEventArgs> LogCaptrued;

        /// <summary>
        /// 被监视的文件名。
        /// </summary>
        string FileName { get; set; }

        /// <summary>
        /// 记时器。
        /// </summary>
        System.Timers.Timer tm = new System.Timers.Timer(1000);

        /// <summary>
        /// 变更文件集合。
        /// </summary>
        readonly Queue<string> changeFile = new Queue<string>();

        /// <summary>
        /// 文件更新的监视器。
        /// </summary>
        readonly FileChangeWatcher fsw = null;

        /// <summary>
        /// 文件系统监视器。
        /// </summary>
        readonly FileSystemWatcher watcher;

        /// <summary>
        /// 初始化一个新的 FileChangeWatcher实例。
        /// </summary>
        /// <param name="filePath">监视的文件的路径。</param>
        public FileChangeWatcher(string filePath)
        {
            tm.Elapsed += Tm_Elapsed;
            tm.Enabled = true;
            // With AutoReset off, each tick fires once and the next is armed only in Tm_Elapsed's
            // finally block, so two drains never overlap.
            tm.AutoReset = false;

            // The directory part is what gets watched; for example "logs/run.log" gives directory
            // "logs" and, below, the filter "*.log".
            WatchPath = Path.GetDirectoryName(filePath);
            FileName = Path.GetFileName(filePath);

            // The filter matches by extension, so changes to every file with that extension in the
            // directory are reported.
            watcher = new FileSystemWatcher(WatchPath)
            {
                NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite,
                Filter = "*" + Path.GetExtension(filePath),
                EnableRaisingEvents = true //启用件系统组件开始监视目录  
            };
            // Only Changed is handled; creations, deletions and renames raise their own events,
            // which nothing here consumes.
            watcher.Changed += Fs_Changed;
        }

        /// <summary>
        /// 初始化一个新的FileChangeWatcher。
        /// </summary>
        /// <param name="path">监视的文件夹。</param>
        /// <param name="filter">监听的过滤条件，当监听到文件发生变更是触发日志捕获事件送出文件的路径。</param>
        public FileChangeWatcher(string path, string filter)
        {
            tm.Elapsed += Tm_Elapsed;
            tm.Enabled = true;
            tm.AutoReset = false;

            // This overload watches whatever path and filter the caller passes, and Size in the
            // notify filter means size changes also raise Changed.
            watcher = new FileSystemWatcher(path, filter)
            {
                NotifyFilter = NotifyFilters.DirectoryName | NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.Size,
                EnableRaisingEvents = true //启用件系统组件开始监视目录  
            };
            watcher.Changed += Fs_Changed;
        }

        /// <summary>
        /// 定时轮循，读取变更列表中的文件，然后调用日志捕获事件。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tm_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                lock (changeFile)
                {
                    // The whole queue is emptied in one tick, so a burst of changes within a
                    // second is delivered together.
                    while (changeFile.Count > 0)
                    {
                        var file = changeFile.Dequeue();
                        // FileSystemEventArgs takes directory and name separately, so the queued
                        // full path is split here and FullPath on the event recombines it.
                        LogCaptrued?.Invoke(this, new FileSystemEventArgs(WatcherChangeTypes.All, Path.GetDirectoryName(file), Path.GetFileName(file)));
                    }
                }
            }
            finally
            {
                // Runs even if a subscriber throws, re-arming the timer for the next tick unless
                // Dispose has set IsDisposed.
                tm.Enabled = tm.Enabled = !IsDisposed;
            }
        }

        /// <summary>
        /// 当捕获到文件更新时添加对应的文件到变更队列。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Fs_Changed(object sender, FileSystemEventArgs e)
        {
            lock (changeFile)
            {
                // Contains scans the queue, so a file changed several times before the next drain
                // is reported once; after a drain it can be queued again.
                if (!changeFile.Contains(e.FullPath))
                {
                    changeFile.Enqueue(e.FullPath);
                }
            }
        }

        /// <summary>
        /// 释放资源。
        /// </summary>
        public override void Dispose()
        {
            fsw?.Dispose();
            watcher?.Dispose();
            // IsDisposed is set before the timer is disabled, so a drain already running sees it
            // in its finally block and leaves the timer off.
            IsDisposed = true;
            tm.Enabled = false;
        }
    }
}
