/*
 * Buffers messages of type T on disk in one file per minute and hands them back later. Start
 * builds a queue and a worker unless the mode is Abandon. Add puts messages in the queue, and the
 * worker's Cache takes one at a time and SaveCache appends it as one JSON line. A timer deletes
 * files older than PersistenceTime minutes. LoadCacheFiles returns the messages that have not
 * expired and deletes the files it read, and _fileLock keeps appends apart from that
 * read-and-delete pass.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Timers;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Helper;

namespace ZALVIRIO.SCADA.DataService.Cache
{
    /// <summary>
    /// message缓存客户端
    /// </summary>
    public class CacheClient<T> : IDisposable
    {
        /// <summary>
        /// Cache path joined with the file name given to the constructor; it stays null when that
        /// name is null, and then saving and loading do nothing.
        /// </summary>
        private string FilePath { get; set; }

        /// <summary>
        /// 共享内存
        /// </summary>
        internal BlockingCollection<T> SaveCollection { get; set; }

        private System.Threading.Timer _timerClose;

        protected AdvancedThread ThreadSend { get; set; }
        internal bool IsStarted { get; private set; }

        private DateTime _lastTime = DateTime.MinValue;

        private readonly object _fileLock = new object();

        internal CacheConfig CacheConfig { get; set; }

        /// <summary>
        /// The passed config is changed in place: FileName is overwritten and a PersistenceTime of
        /// zero or less becomes 60 minutes, so other holders of the same CacheConfig object see
        /// these values too.
        /// </summary>
        public CacheClient(CacheConfig cacheConfig, string fileName)
        {
            CacheConfig = cacheConfig;
            CacheConfig.FileName = fileName;
            try
            {
                if (CacheConfig.FileName != null)
                {
                    FilePath = GetDirFullName(CacheConfig.CacheFilePath, CacheConfig.FileName);
                }
                if (FilePath != null && !Directory.Exists(FilePath))
                {
                    Directory.CreateDirectory(FilePath);
                }
                if (CacheConfig.PersistenceTime <= 0)
                {
                    CacheConfig.PersistenceTime = 60;
                }
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
            // The purge first runs after 5 s and then every 30 s, whether or not Start is ever
            // called.
            _timerClose = new System.Threading.Timer(DeleteCacheFile,this, 5000, 30000);
        }

        /// <summary>
        /// Backslashes and slashes both become the platform separator, and a relative container is
        /// put under the project directory. Example: container Runtime, name mqtt and project dir
        /// /opt/app give /opt/app/Runtime/mqtt. A rooted container, or no loaded project, uses the
        /// container as it is.
        /// </summary>
        private string GetDirFullName(string containerName, string dirName)
        {
            Check.NotNull(containerName, "containerName");
            Check.NotNull(dirName, "dirName");
            containerName = containerName.Replace("\\", Path.DirectorySeparatorChar.ToString()).Replace("/", Path.DirectorySeparatorChar.ToString());
            dirName = dirName.Replace("\\", Path.DirectorySeparatorChar.ToString()).Replace("/", Path.DirectorySeparatorChar.ToString());
            IProject _project = ServerHostManager.GetServerHost().Project;
            if (_project == null || Path.IsPathRooted(containerName))
                return Path.Combine(containerName, dirName);
            else
                return Path.Combine(_project.ProjectDir.Replace("\\", Path.DirectorySeparatorChar.ToString()).Replace("/", Path.DirectorySeparatorChar.ToString()), containerName, dirName);
        }

        public void Start()
        {
            try
            {
                if (IsStarted) return;
                if (CacheConfig.BrokeDataMode == BrokeDataMode.Abandon) return;
                SaveCollection = new BlockingCollection<T>();
                IsStarted = true;
                ThreadSend = new AdvancedThread(Cache, 0, 10);
                ThreadSend.Start();
            }
            catch(Exception)
            {
            }
        }
        /// <summary>
        /// Each call writes at most one queued item; when the queue is empty it sleeps 100 ms
        /// instead of blocking, so the call returns.
        /// </summary>
        private void Cache()
        {
            try
            {
                if (SaveCollection.TryTake(out var t))
                {
                    SaveCache(t);
                }
                else
                    Thread.Sleep(100);
            }
            catch(Exception)
            {
            }

        }

        public void Stop()
        {
            try
            {
                // Dispose stops the worker and the purge timer.
                Dispose();
                SaveCollection?.Dispose();
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
                IsStarted = false;
            }
        }

        public void Add(T t)
        {
            // Messages are dropped, not queued, before Start, after Stop and in Abandon mode.
            if (!IsStarted || CacheConfig.BrokeDataMode == BrokeDataMode.Abandon) return;
            SaveCollection.Add(t);
        }

        public void Add(IEnumerable<T> msgs)
        {
            foreach (var msg in msgs)
            {
                Add(msg);
            }
        }

        /// <summary>
        /// 存储当前消息缓存
        /// </summary>
        private void SaveCache(T msg)
        {
            if (string.IsNullOrEmpty(FilePath)) return;
            try
            {
                // One file per minute of local time: a message saved at 14:37 goes to the file
                // whose name ends in 1437. The purge and the load parse this same pattern back to
                // judge a file's age.
                string path = Path.Combine(FilePath, DateTime.Now.ToString("yyyyMMddHHmm") + ".smsg");
                string content = JsonHelper.JsonSerialize(msg);
                // Stripping the serializer's newlines keeps each message on one line, which
                // LoadCacheFiles needs because it reads line by line.
                content = content.Replace(Environment.NewLine, "") + Environment.NewLine;
                lock (_fileLock)
                    File.AppendAllText(path, content);
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }

        /// <summary>
        /// A file is deleted once the minute in its name is more than PersistenceTime minutes old.
        /// With 60, a file stamped 61 minutes ago is deleted and one stamped 60 minutes ago is
        /// kept. A name that does not fit the pattern throws in ParseExact, is logged and stays.
        /// </summary>
        private void DeleteCacheFile(object obj)
        {
            if (string.IsNullOrEmpty(FilePath) || !Directory.Exists(FilePath))
            {
                return;
            }

            string[] files = Directory.GetFiles(FilePath, "*.smsg");
            DateTime now = DateTime.Now;

            foreach (string file in files)
            {
                try
                {
                    DateTime fileTime = DateTime.ParseExact(Path.GetFileNameWithoutExtension(file), "yyyyMMddHHmm", CultureInfo.InvariantCulture);
                    if ((now - fileTime).TotalMinutes > CacheConfig.PersistenceTime)
                    {
                        File.Delete(file);
                    }
                }
                catch (Exception ex)
                {
                    Logger.WarnException(ex);
                }
            }
        }

        /// <summary>
        /// 从缓存文件中查询message
        /// </summary>
        /// <returns></returns>
        public List<T> LoadCacheFiles()
        {
            // Returns null, not an empty list, when there is no cache directory or the mode is
            // Abandon.
            if (string.IsNullOrEmpty(FilePath) || !Directory.Exists(FilePath) || CacheConfig.BrokeDataMode == BrokeDataMode.Abandon)
            {
                return null;
            }

            DateTime now = DateTime.Now;
            List<T> allMessages = new List<T>();
            string[] files = Directory.GetFiles(FilePath, "*.smsg");

            // The file list is taken before the lock, so the lock only keeps SaveCache from
            // appending while a listed file is read and deleted.
            lock (_fileLock)
            foreach (var file in files)
            {
                try
                {
                    DateTime fileTime = DateTime.ParseExact(Path.GetFileNameWithoutExtension(file), "yyyyMMddHHmm", CultureInfo.InvariantCulture);
                    // Expiry here uses >=, so a file exactly PersistenceTime minutes old is
                    // deleted unread, while the timer purge would still keep it.
                    if ((now - fileTime).TotalMinutes >= CacheConfig.PersistenceTime)
                    {
                        File.Delete(file);
                        continue;
                    }
                    var texts = File.ReadAllLines(file, Encoding.UTF8);
                    foreach (var text in texts)
                    {
                        try
                        {
                            // A line that fails to deserialize is traced and skipped, and null
                            // results are dropped.
                            var result = JsonHelper.JsonDeserialize<T>(text);
                            if (result != null)
                            {
                                allMessages.Add(result);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Trace(ex.Message);
                        }

                    }
                    // Deleting each file after reading it means its messages are returned only
                    // once. A read error skips this delete, and the file stays for the next call.
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    Logger.WarnException(ex);
                }
            }
            return allMessages;
        }

        /// <summary>
        /// Stops the worker and the purge timer and drops the queue. Afterwards Add ignores
        /// messages; Start can build a new queue and worker, but it does not recreate the purge
        /// timer.
        /// </summary>
        public void Dispose()
        {
            IsStarted = false;
            ThreadSend?.Stop();
            ThreadSend = null;
            this.SaveCollection?.Dispose();
            this.SaveCollection = null;
            _timerClose.Dispose();
        }
    }
}
