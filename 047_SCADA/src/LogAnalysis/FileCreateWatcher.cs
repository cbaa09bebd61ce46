/*
 * Reports files newly created in a directory, batched once per second. The Created handler queues
 * each full path once under a lock on the queue. A one-shot timer empties the queue, raising
 * LogCaptrued for each path with change type All, and then re-arms unless IsDisposed is set.
 */
namespace SCADA.LogAnalysis
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class FileCreateWatcher : Watcher
    {
        /// <summary>
        /// 日志捕获事件。
        /// </summary>
        public override event EventHandler<FileSystemEventArgs> LogCaptrued;

        /// <summary>
        /// 计时器。
        /// </summary>
        readonly System.Timers.Timer tm = new System.Timers.Timer(1000);

        /// <summary>
        /// 变更文件集合。
        /// </summary>
        readonly Queue<string> changeFile = new Queue<string>();

        /// <summary>
        /// 文件更新的监视器。
        /// </summary>
        readonly FileChangeWatcher fsw = null;

        /// <summary>
        /// 文件创建的监视器。
        /// </summary>
        readonly FileSystemWatcher fs;

        /// <summary>
        /// 初始化一个新的FileCreateWatcher。
        /// </summary>
        /// <param name="path">监视的文件夹。</param>
        /// <param name="filter">监听的过滤条件，当监听到文件新增时触发日志捕获事件送出该文件的路径。</param>
        public FileCreateWatcher(string path, string filter)
        {
            tm.Elapsed += Tm_Elapsed;
            tm.Enabled = true;
            tm.AutoReset = false;

            // The notify filter omits LastWrite and only Created is subscribed, so writes to an
            // existing file are not reported.
            fs = new FileSystemWatcher(path, filter)
            {
                NotifyFilter = NotifyFilters.DirectoryName | NotifyFilters.FileName | NotifyFilters.Size,
                EnableRaisingEvents = true //启用件系统组件开始监视目录  
            };
            fs.Created += Fs_Created;
        }

        private void Tm_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                lock (changeFile)
                {
                    while (changeFile.Count > 0)
                    {
                        var file = changeFile.Dequeue();
                        LogCaptrued?.Invoke(this, new FileSystemEventArgs(WatcherChangeTypes.All, Path.GetDirectoryName(file), Path.GetFileName(file)));
                    }
                }
            }
            finally
            {
                // Re-arms the timer even when a subscriber throws, unless Dispose has run.
                tm.Enabled = !IsDisposed;
            }
        }

        /// <summary>
        /// 当文件的创建事件发生时触发，将路径添加到变更队列。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Fs_Created(object sender, FileSystemEventArgs e)
        {
            lock (changeFile)
            {
                // A path already waiting in the queue is not added twice; once drained, it can be
                // queued again.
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
            // Setting the flag before disabling the timer means a tick already running leaves the
            // timer off when its finally block runs.
            IsDisposed = true;
            tm.Enabled = false;
            fsw?.Dispose();
            fs?.Dispose();
        }
    }
}
