/*
 * Raises LogCaptrued for a fixed file path on a timer rather than on file-system changes,
 * reporting the file's directory and name with change type All.
 */
using System;
using System.IO;
using System.Timers;

namespace SCADA.LogAnalysis
{
    public  class TimeWatcher: Watcher
    {
        Timer tm;
        public override event EventHandler<FileSystemEventArgs> LogCaptrued;
        string FilePath { get; set; }
        public TimeWatcher(string filePath,int refreshInterval) {
            FilePath = filePath;
             // AutoReset is off, so the timer fires once per interval and is re-armed only after a
             // callback finishes. Callbacks never overlap, and each wait starts after the previous
             // handler ends.
             tm = new Timer(refreshInterval) { AutoReset=false}; 
            tm.Enabled = true;
            tm.Elapsed += Tm_Elapsed;
        }

        /// <summary>
        /// The finally block re-arms the timer even when a handler throws, unless Dispose has
        /// already run.
        /// </summary>
        private void Tm_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                LogCaptrued?.Invoke(this, new FileSystemEventArgs(WatcherChangeTypes.All, Path.GetDirectoryName(FilePath), Path.GetFileName(FilePath))); ;
            }
            finally
            {
                (sender as Timer).Enabled = !IsDisposed;
            }
        }

        public override void Dispose()
        {
            // Setting the flag first keeps a callback already running from re-enabling the timer
            // after it is stopped.
            IsDisposed = true;
            tm.Enabled = false;
        }
    }
}
