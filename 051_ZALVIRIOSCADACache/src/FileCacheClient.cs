/*
 * Caches objects in JSON files on disk, in one folder per key split into year/month/day/hour
 * subfolders, with a JSON index of each key's settings kept in the same root folder. Callers
 * register keys with CreateCache or UpdateCacheIndexDetail. AddCacheData then puts objects on a
 * concurrent queue, and a background task drains it in batches of up to 100, appending one JSON
 * line per object to a size-capped partition file for the current minute or hour. A second
 * background task runs once a minute: it deletes files older than each key's Overtime, removes a
 * key's oldest file when its size or disk usage passes its limits, and deletes empty folders.
 * Per-path lock objects in fileLocks serialize writes and deletes of the same file, and an
 * in-process mutex guards the index file. Dispose stops both loops by clearing a shared flag.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Cache.Cfg;
using ZALVIRIO.SCADA.Cache.Enum;
using ZALVIRIO.SCADA.Cache.Interface;
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.Cache
{
    public class FileCacheClient : ICacheClient, IDisposable
    {
        /// <summary>
        /// Shared stop flag read by the queue loop and the maintenance loop. Each loop checks it
        /// only at the top of an iteration, so after Dispose clears it, a loop finishes its current
        /// sleep or pass before it ends.
        /// </summary>
        bool isStart = false;
        private readonly string ModuleName = string.Empty;//模块名
        private readonly string projectName = string.Empty;//项目工程名
        private readonly string cachePath = string.Empty;//缓存文件夹本地路径
        /// <summary>
        /// One lock object per file path, keyed by the exact path string. Writers, deleters and
        /// cleaners of the same file serialize on it. A differently spelled path to the same file,
        /// such as one with backslashes instead of slashes, gets a separate entry, and paths built
        /// here are normalized to "/" before they are used as keys.
        /// </summary>
        private readonly ConcurrentDictionary<string, object> fileLocks = new ConcurrentDictionary<string, object>();
        /// <summary>
        /// Pending writes. Each entry pairs the key's index detail, captured at enqueue time, with
        /// the object to store. AddCacheData fills it and only the Cache loop drains it.
        /// </summary>
        private readonly ConcurrentQueue<Tuple<CacheIndexDetail, object>> cacheQueue = new ConcurrentQueue<Tuple<CacheIndexDetail, object>>();
        /// <summary>
        /// In-memory copy of the index. Every key lookup reads from here, not from disk.
        /// CreateCache, UpdateCacheIndexDetail and RemoveCache change Data and then write the whole
        /// object back to the index file.
        /// </summary>
        private CacheIndex cacheIndex = new CacheIndex();
        /// <summary>
        /// An unnamed mutex is owned by the thread that acquired it. Each WaitOne here is therefore
        /// paired with a ReleaseMutex on the same thread, either in a finally block or in
        /// OpenIndexFile when the file cannot be opened.
        /// </summary>
        private readonly Mutex indexMutex = new Mutex();//声明一个有名Mutex：命名空间内唯一,允许跨进程，声明无名Mutex：允许当前进程内访问，不允许跨进程
        private string _IndexFilePath = string.Empty;//索引详情文件路径
        private string _rootFilePath = string.Empty;//缓存根目录路径
        /// <summary>
        /// Makes the lookup-then-add in GetFilelock a single step, so two GetFilelock calls for a
        /// new path receive the same object.
        /// </summary>
        readonly object lockStr = new object();

        /// <summary>
        /// Order matters here: the index is loaded before isStart is set and before either loop
        /// starts, so both loops see the saved keys on their first pass. Neither background task is
        /// awaited or stored, so Dispose is the only way to stop them.
        /// </summary>
        public FileCacheClient(string moduleName, string projectName, string cachePath)
        {
            this.projectName = projectName;
            this.cachePath = cachePath;
            this.ModuleName = moduleName;
            //加载缓存信息
            CacheIndexInit();
            isStart = true;
            //缓存队列
            Cache();
            //异步清除缓存
            Task.Run(async () =>
            {
                while (isStart)
                {
                    // The first maintenance pass runs one minute after construction. Because the
                    // delay follows each pass, a slow pass pushes the next one back instead of
                    // overlapping it.
                    await Task.Delay(60000);
                    ClearCache();
                    ClearOvertimeCacheFiles();
                    //清空空文件夹
                    ClearEmptyDir();
                }
            });
        }
        /// <summary>
        /// Computed once and cached. The folder is cachePath, or CurrentDirectory/CacheData when
        /// cachePath is empty, followed by projectName/ModuleName; it is created if missing, and
        /// "Index.smsg" is appended with backslashes turned into "/". Example: cachePath "D:/c",
        /// project "p" and module "m" give "D:/c/p/m/Index.smsg". This is the same folder
        /// RootFilePath returns, so the index file sits beside the key folders.
        /// </summary>
        private string IndexFilePath
        {
            get
            {
                if (string.IsNullOrEmpty(_IndexFilePath))
                {
                    if (string.IsNullOrEmpty(cachePath))
                    {
                        _IndexFilePath = Path.Combine(Environment.CurrentDirectory, @"CacheData", projectName, ModuleName);
                    }
                    else
                    {
                        _IndexFilePath = Path.Combine(cachePath, projectName , ModuleName);
                    }
                    if (!Directory.Exists(_IndexFilePath))
                    {
                        Directory.CreateDirectory(_IndexFilePath);
                    }
                    _IndexFilePath = Path.Combine(_IndexFilePath, @"Index.smsg").Replace("\\", "/");
                }
                return _IndexFilePath;
            }
        }

        /// <summary>
        /// Same folder as IndexFilePath, but without the file name and without slash normalization.
        /// It is computed and created on first read, then cached. Each key's folder sits directly
        /// under it.
        /// </summary>
        public string RootFilePath
        {
            get
            {
                if (string.IsNullOrEmpty(_rootFilePath))
                {
                    if (string.IsNullOrEmpty(cachePath))
                    {
                        _rootFilePath = Path.Combine(Environment.CurrentDirectory, @"CacheData", projectName, ModuleName);
                    }
                    else
                    {
                        _rootFilePath = Path.Combine(cachePath,projectName, ModuleName);
                    }
                    if (!Directory.Exists(_rootFilePath))
                    {
                        Directory.CreateDirectory(_rootFilePath);
                    }
                }
                return _rootFilePath;
            }
        }
        /// <summary>
        /// Opens the index file; when it can't be opened the index mutex is released before the
        /// exception goes on.
        /// </summary>
        FileStream OpenIndexFile(FileMode mode, FileAccess access, FileShare share)
        {
            try
            {
                return new FileStream(IndexFilePath, mode, access, share);
            }
            catch
            {
                // Callers acquire indexMutex before calling and normally release it in a finally
                // inside their using block. When the FileStream constructor throws, that block
                // never runs, so the release has to happen here or the mutex stays held.
                indexMutex.ReleaseMutex();
                throw;
            }
        }
        /// <summary>
        /// 索引文件初始化，如果不存在索引文件进行创建
        /// </summary>
        public void CacheIndexInit()
        {
            // With no index file yet, the in-memory index keeps its empty key list and only
            // receives the names. The file is first written by UpdateCacheIndex when a key is
            // created.
            if (!File.Exists(IndexFilePath))
            {
                this.cacheIndex.ModuleName = ModuleName;
                this.cacheIndex.ProjectName = projectName;
                return;
            }
            indexMutex.WaitOne();
            using (FileStream fs = OpenIndexFile(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                try
                {
                    // An existing but empty index file is treated the same as a new index.
                    if (fs.Length > 0)
                    {
                        byte[] buffer = new byte[fs.Length];
                        fs.Read(buffer, 0, buffer.Length);
                        string content = Encoding.UTF8.GetString(buffer);
                        try
                        {
                            // Names stored in the file are overwritten with the constructor's
                            // values, so the in-memory index always carries this instance's module
                            // and project.
                            this.cacheIndex = JsonConvert.DeserializeObject<CacheIndex>(content);
                            cacheIndex.ModuleName = ModuleName;
                            cacheIndex.ProjectName = projectName;
                        }
                        catch (Exception ex)
                        {
                            // Unreadable JSON is logged and replaced by an empty index. The saved
                            // keys are then gone from memory, and the next index write overwrites
                            // the file without them.
                            Logger.WarnException(ex);
                            this.cacheIndex = new CacheIndex() { ModuleName = ModuleName, ProjectName = projectName };
                        }
                    }
                    else
                    {
                        this.cacheIndex = new CacheIndex() { ModuleName = ModuleName, ProjectName = projectName };
                    }
                }
                catch (Exception)
                {
                    // Any other failure while reading becomes a plain exception naming the module,
                    // and the original exception is not kept. The finally block still releases the
                    // mutex.
                    throw new Exception(ModuleName + "缓存信息不存在");
                }
                finally
                {
                    indexMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Returns true only when the key is registered and at least one hour folder inside its
        /// Overtime window holds a file. It checks neither file names nor content. Any exception
        /// from the folder scan counts as false.
        /// </summary>
        public bool Next(string key)
        {
            CacheIndexDetail cacheSetting = cacheIndex.GetKeyData(key);
            if (cacheSetting == null)
            {
                return false;
            }
            try
            {
                return HasValidFiles(key);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 更新缓存索引信息
        /// </summary>
        private void UpdateCacheIndex()
        {
            // Holds the mutex while it truncates and rewrites the whole index as JSON, so
            // CacheIndexInit in this process cannot read a half-written file.
            indexMutex.WaitOne();
            using (FileStream fs = OpenIndexFile(FileMode.Create, FileAccess.Write, FileShare.Write))
            {
                try
                {
                    string content = JsonConvert.SerializeObject(cacheIndex);
                    byte[] contentBytes = Encoding.UTF8.GetBytes(content);
                    fs.Write(contentBytes, 0, contentBytes.Length);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    indexMutex.ReleaseMutex();
                }
            }
        }
        /// <summary>
        /// 加载缓存对象数据
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public T LoadCacheObject<T>(string fileName)
        {
            // Reads a file written as a single JSON document, the format WriteObjectToFile
            // produces, and deserializes it. A null or empty name, or a missing file, returns
            // default(T) instead of throwing. It does not take the per-file lock.
            T t = default(T);
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                try
                {
                    using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        byte[] buffer = new byte[fs.Length];
                        fs.Read(buffer, 0, buffer.Length);
                        string content = Encoding.UTF8.GetString(buffer);
                        t = JsonConvert.DeserializeObject<T>(content);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return t;
        }
        public List<T> LoadCacheList<T>(string fileName)
        {
            // Expects the line-per-item layout that AppendToListFile and UpdateCacheFile write,
            // and deserializes each line separately in file order. A missing file gives an empty
            // list. A line that is not valid JSON for T throws, and the items already read are
            // discarded.
            List<T> list = new List<T>();
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                try
                {
                    var arr = File.ReadAllLines(fileName);
                    foreach (var str in arr)
                    {
                        T t = JsonConvert.DeserializeObject<T>(str);
                        list.Add(t);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return list;
        }

        /// <summary>
        /// Streams a line-per-item file and calls action for each item in order, without loading
        /// the whole file. Reading stops at end of file or at the first empty line, so items after
        /// a blank line are never visited.
        /// </summary>
        public void HandleFileForeach<T>(string filePath, Action<T> action) where T : class
        {
            var watch = Stopwatch.StartNew();
            using (var reader = new StreamReader(filePath))
            {
                string str = reader.ReadLine();
                T t = null;
                while (!string.IsNullOrEmpty(str))
                {
                    try
                    {
                        // When T is string, the raw line is passed on without JSON parsing. The
                        // check compares the lower-cased short type name with "string".
                        if (typeof(T).Name.ToLower()!= "string")
                        {
                            t = JsonConvert.DeserializeObject<T>(str);
                        }
                        else
                        {
                            t = str as T;
                        }
                        action(t);
                        str = reader.ReadLine();
                    }
                    catch (Exception)
                    {
                        // Exceptions from parsing or from action end the loop and propagate. The
                        // reader is still disposed by its using block, but the timing log is
                        // skipped.
                        throw;
                    }
                }
            }
            watch.Stop();
            Logger.Debug($"断点传输文件{filePath},耗时：{watch.Elapsed.TotalSeconds}");
        }

        /// <summary>
        /// With isLock set, the delete runs inside the path's lock object, which GetFilelock
        /// creates if none exists. Failures are logged, not thrown. The path's fileLocks entry is
        /// removed in every case, including when the file did not exist, so a later writer of that
        /// path gets a fresh lock object.
        /// </summary>
        public void DelCacheFile(string fileName,bool isLock=true)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    if (isLock)
                    {
                        object lockObj = GetFilelock(fileName);
                        if (lockObj == null)
                        {
                            File.Delete(fileName);
                        }
                        else
                        {
                            lock (lockObj)
                            {
                                File.Delete(fileName);
                            }
                        }
                    }
                    else
                    {
                        File.Delete(fileName);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
            // Runs after the try/catch so the map does not keep entries for deleted paths. Callers
            // that already hold the old lock object keep their own reference to it.
            DelFileLock(fileName);
        }

        /// <summary>
        /// 获取有效时间内的文件列表
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public List<string> GetValidFiles(string key)
        {
            // When GetKeyData returns null for an unregistered key, reading detail.IntervalType
            // below throws. ClearCache passes only keys taken from the index.
            CacheIndexDetail detail = cacheIndex.GetKeyData(key);
            DateTime dt = DateTime.Now;
            string partern = string.Empty;
            string year = dt.Year.ToString();
            string month = dt.Month.ToString();
            string dy = dt.Day.ToString();
            string hour = dt.Hour.ToString();
            string nowDir = Path.Combine(new string[] { RootFilePath, key, year, month, dy, hour });
            TimeSpan span = new TimeSpan();
            switch (detail.IntervalType)
            {
                // Minute files carry a ten-digit yyMMddHHmm stamp after the key; hour and day
                // files carry an eight-digit yyMMddHH stamp. Both are followed by the "_N"
                // partition suffix that GetPartitionFile adds. With any other IntervalType, span
                // stays zero and the empty pattern matches every file name.
                case IntervalType.Minute:
                    partern = "^" + key + "[0-9]{10}_[0-9]+.smsg$";
                    span = new TimeSpan(0, detail.Overtime, 0);
                    break;
                case IntervalType.Hour:
                    partern = "^" + key + "[0-9]{8}_[0-9]+.smsg$";
                    span = new TimeSpan(detail.Overtime, 0, 0);
                    break;
                case IntervalType.Day:
                    partern = "^" + key + "[0-9]{8}_[0-9]+.smsg$";
                    // For Day keys, Overtime counts days: an Overtime of 2 gives a 48-hour window
                    // of hour folders.
                    span = new TimeSpan(detail.Overtime, 0, 0, 0);
                    break;
                default:
                    break;
            }
            // The window starts Overtime units before now and is stepped an hour at a time. The
            // step comes before the check, so stepping begins one hour early and the hour
            // containing the start is checked. For example, 90 minutes at 10:20 starts at 08:50
            // and checks hours 8, 9 and 10.
            DateTime validTime = dt.AddMinutes(-span.TotalMinutes).AddHours(-1);
            List<string> filePaths = new List<string>();
            while (validTime <= dt)
            {
                validTime = validTime.AddHours(1);
                var valTime = new DateTime(validTime.Year, validTime.Month, validTime.Day, validTime.Hour, 0, 0);
                var dir = Path.Combine(new string[] { RootFilePath, key, valTime.Year.ToString(), valTime.Month.ToString(), valTime.Day.ToString(), valTime.Hour.ToString() });
                if (Directory.Exists(dir))
                {
                    var fileArr = Directory.GetFiles(dir);
                    filePaths.AddRange(fileArr);
                }
            }
            Regex regex = new Regex(partern);
            filePaths = filePaths.Select(t => t.Replace("\\", "/")).ToList();
            // Matching is done on the file name only. Paths are normalized to "/" first so
            // LastIndexOf finds the name. The result is sorted by the full path string, and
            // ClearCache deletes the entry with the oldest write time.
            filePaths = filePaths.Where(t => regex.IsMatch(t.Substring(t.LastIndexOf("/") + 1))).OrderBy(t => t).ToList();
            return filePaths;
        }
        /// <summary>
        /// 判断有效时间内是否存在文件
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool HasValidFiles(string key)
        {
            // Walks the same hour folders as GetValidFiles, in the same order. It returns true at
            // the first folder holding any file, with no name filter, and false when no folder in
            // the window holds one.
            CacheIndexDetail detail = cacheIndex.GetKeyData(key);
            DateTime dt = DateTime.Now;
            TimeSpan span = new TimeSpan();
            switch (detail.IntervalType)
            {
                case IntervalType.Minute:
                    span = new TimeSpan(0, detail.Overtime, 0);
                    break;
                case IntervalType.Hour:
                    span = new TimeSpan(detail.Overtime, 0, 0);
                    break;
                case IntervalType.Day:
                    span = new TimeSpan(detail.Overtime, 0, 0, 0);
                    break;
                default:
                    break;
            }
            // Same one-hour-early start as GetValidFiles, so the hour containing the window's
            // start is included.
            DateTime validTime = dt.AddMinutes(-span.TotalMinutes).AddHours(-1);
            while (validTime <= dt)
            {
                validTime = validTime.AddHours(1);
                var valTime = new DateTime(validTime.Year, validTime.Month, validTime.Day, validTime.Hour, 0, 0);
                var dir = Path.Combine(new string[] { RootFilePath, key, valTime.Year.ToString(), valTime.Month.ToString(), valTime.Day.ToString(), valTime.Hour.ToString() });
                if (Directory.Exists(dir))
                {
                    var fileArr = Directory.GetFiles(dir);
                    if (fileArr != null && fileArr.Length > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only queues the object. The file write happens later on the Cache loop, which chooses
        /// the file by the time the item is dequeued, not the time of this call. Null objects are
        /// dropped silently. An unregistered key throws, and so does a SingleObject key, so only
        /// other cache types are queued here.
        /// </summary>
        public void AddCacheData(string key, object obj)
        {
            if (obj == null)
            {
                return;
            }
            CacheIndexDetail detail = cacheIndex.GetKeyData(key) ?? throw new Exception("缓存Key:" + key + "不存在");
            if (detail.CacheType == CacheType.SingleObject)
            {
                throw new Exception("缓存Key:" + key + "信息已存在");
            }
            // The detail object is captured now. Replacing the key's entry through
            // UpdateCacheIndexDetail before the write therefore does not change how this item is
            // written.
            cacheQueue.Enqueue(new Tuple<CacheIndexDetail, object>(detail, obj));
        }

        /// <summary>
        /// Drops the key from the index and rewrites the index file, but leaves the key's folder
        /// and files on disk; ClearAllCache deletes those. The maintenance loop iterates only
        /// registered keys, so a removed key's files are no longer aged out or trimmed.
        /// </summary>
        public void RemoveCache(string key)
        {
            CacheIndexDetail detail = cacheIndex.GetKeyData(key);
            if (detail == null)
            {
                return;
            }
            // The mutex is held across both the list removal and the rewrite. It is released in
            // the finally block, or by OpenIndexFile if the file cannot be opened.
            indexMutex.WaitOne();
            cacheIndex.Data.Remove(detail);
            using (FileStream fs = OpenIndexFile(FileMode.Create, FileAccess.Write, FileShare.Write))
            {
                try
                {
                    string content = JsonConvert.SerializeObject(cacheIndex);
                    byte[] contentBytes = Encoding.UTF8.GetBytes(content);
                    fs.Write(contentBytes, 0, contentBytes.Length);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    indexMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// 写入字符串文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="content"></param>
        private void WriteStringFile(string path, string content)
        {
            try
            {
                object lockObj;
                if (!fileLocks.TryGetValue(path, out lockObj))
                {
                    lockObj = new object();
                    AddFileLock(path, lockObj);
                }
                // The TryGetValue/AddFileLock pair can lose a race with another thread. The object
                // actually locked is therefore re-read with GetFilelock, which returns whatever is
                // stored for the path.
                lockObj = GetFilelock(path);
                lock (lockObj)
                {
                    // FileMode.Create truncates any existing file, so the file holds only the new
                    // content.
                    using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                    {
                        try
                        {
                            byte[] contentBytes = Encoding.UTF8.GetBytes(content);
                            fs.Write(contentBytes, 0, contentBytes.Length);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 写入对象文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="content"></param>
        private void WriteObjectToFile(string path, object content)
        {
            try
            {
                object lockObj;
                if (!fileLocks.TryGetValue(path, out lockObj))
                {
                    lockObj = new object();
                    AddFileLock(path, lockObj);
                }
                lockObj = GetFilelock(path);
                lock (lockObj)
                {
                    using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                    {
                        try
                        {
                            string str = JsonConvert.SerializeObject(content);
                            byte[] contentBytes = Encoding.UTF8.GetBytes(str);
                            fs.Write(contentBytes, 0, contentBytes.Length);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"IOT 缓存数据到文件{path}失败：{ex}, 数据：{JsonConvert.SerializeObject(content)}" );
                throw ex;
            }
        }
        /// <summary>
        /// 追加文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="list"></param>
        private void AppendToFile<T>(string path, List<T> list)
        {
            try
            {
                object lockObj;
                if (!fileLocks.TryGetValue(path, out lockObj))
                {
                    lockObj = new object();
                    AddFileLock(path, lockObj);
                }
                lockObj = GetFilelock(path);
                lock (lockObj)
                {
                    using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    {
                        try
                        {
                            List<T> cacheList = new List<T>();
                            if (fs.Length > 0)
                            {
                                byte[] buffer = new byte[fs.Length];
                                fs.Read(buffer, 0, buffer.Length);
                                cacheList = JsonConvert.DeserializeObject<List<T>>(Encoding.UTF8.GetString(buffer));
                            }
                            cacheList.AddRange(list);
                            string str = JsonConvert.SerializeObject(cacheList);
                            byte[] contentBytes = Encoding.UTF8.GetBytes(str);
                            fs.Position = 0;
                            fs.Write(contentBytes, 0, contentBytes.Length);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        enum FileOperation
        {
            Add = 0,
            Del = 1
        }
        /// <summary>
        /// 追加文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="list"></param>
        private void AppendToListFile<T>(string filePath, List<T> list)
        {
            try
            {
                object lockObj;
                if (!fileLocks.TryGetValue(filePath, out lockObj))
                {
                    lockObj = new object();
                    AddFileLock(filePath, lockObj);
                }
                lockObj = GetFilelock(filePath);
                lock (lockObj)
                {
                    List<string> cacheList = new List<string>();
                    foreach (T t in list)
                    {
                        string str = JsonConvert.SerializeObject(t);
                        cacheList.Add(str);
                    }
                    File.AppendAllLines(filePath, cacheList);
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"IOT 缓存数据到文件{filePath}失败：{ex}, 数据：{JsonConvert.SerializeObject(list)}");
            }
        }

        /// <summary>
        /// 加载缓存数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private List<T> LoadCacheDataList<T>(string filePath)
        {
            try
            {
                List<T> cacheList = new List<T>();
                object lockObj;
                if (!fileLocks.TryGetValue(filePath, out lockObj))
                {
                    lockObj = new object();
                    AddFileLock(filePath, lockObj);
                }
                lockObj = GetFilelock(filePath);
                lock (lockObj)
                {
                    using (FileStream fs = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    {
                        using (StreamReader sr = new StreamReader(fs))
                        {
                            string str = sr.ReadLine();
                            if (!string.IsNullOrEmpty(str))
                            {
                                T t = JsonConvert.DeserializeObject<T>(str);
                                cacheList.Add(t);
                            }
                        }
                    }
                }
                return cacheList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 写入二进制文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="content"></param>
        private void WriteBinaryToFile(string path, byte[] content)
        {
            try
            {
                object lockObj;
                if (!fileLocks.TryGetValue(path, out lockObj))
                {
                    lockObj = new object();
                    AddFileLock(path, lockObj);
                }
                lockObj = GetFilelock(path);
                lock (lockObj)
                {
                    using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                    {
                        try
                        {
                            fs.Write(content, 0, content.Length);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Adds or replaces a key's settings. Any existing entry with the same key is removed
        /// first, so the index never holds two entries for one key, and then the whole index is
        /// saved. Files already on disk for the key are kept and are aged and trimmed under the new
        /// settings.
        /// </summary>
        public void CreateCache(CacheConfig config)
        {
            CacheIndexDetail cacheDetail = new CacheIndexDetail()
            {
                CacheType = config.CacheType,
                IntervalType = config.IntervalType,
                Key = config.Key,
                Overtime = config.OverTime,
                CacheSize = config.CacheSize,
                CacheDeadLine = config.CacheDeadLine
            };
            CacheIndexDetail tmp = cacheIndex.Data.Find(t => t.Key == cacheDetail.Key);
            if (tmp != null)
            {
                cacheIndex.Data.Remove(tmp);
            }
            cacheIndex.Data.Add(cacheDetail);
            UpdateCacheIndex();
        }

        /// <summary>
        /// Works like CreateCache, except that an existing key keeps its CacheType and
        /// IntervalType. Those two fields decide the file names and file format the Cache loop
        /// writes. Only Overtime, CacheSize and CacheDeadLine take the new values. For a key not
        /// yet in the index, every value comes from config.
        /// </summary>
        public void UpdateCacheIndexDetail(CacheConfig config)
        {
            CacheIndexDetail cacheDetail = new CacheIndexDetail()
            {
                CacheType = config.CacheType,
                IntervalType = config.IntervalType,
                Key = config.Key,
                Overtime = config.OverTime,
                CacheSize = config.CacheSize,
                CacheDeadLine = config.CacheDeadLine
            };
            CacheIndexDetail tmp = cacheIndex.Data.Find(t => t.Key == cacheDetail.Key);
            if (tmp != null)
            {
                cacheDetail.CacheType = tmp.CacheType;
                cacheDetail.IntervalType = tmp.IntervalType;
                cacheIndex.Data.Remove(tmp);
            }
            cacheIndex.Data.Add(cacheDetail);
            UpdateCacheIndex();
        }

        /// <summary>
        /// Checks registration in memory only, so a registered key with no files still counts.
        /// Returns false when Data is null.
        /// </summary>
        public bool Exists(string key)
        {
            var tmp = cacheIndex.Data?.Find(x => x.Key == key);
            return tmp != null;
        }

        /// <summary>
        /// 缓存存储
        /// </summary>
        public Task Cache()
        {
            // The constructor calls this once; each further call starts another drain loop on the
            // same queue. Each pass either sleeps for a second when the queue is empty, or takes
            // up to 100 items, groups them by key and writes each key's group to one file, then
            // waits 200 ms. Errors in a pass are logged and the loop continues.
            return Task.Run(async () =>
            {
                while (isStart)
                {
                    try
                    {
                        List<Tuple<CacheIndexDetail, object>> cacheObjList = new List<Tuple<CacheIndexDetail, object>>();
                        if (cacheQueue.IsEmpty)
                        {
                            // Thread.Sleep blocks the pool thread for the whole second, and
                            // isStart is checked again only afterwards.
                            Thread.Sleep(1000);
                            continue;
                        }
                        int currentCount = cacheQueue.Count;
                        // While more than 10000 items are queued, a warning is logged on every
                        // pass.
                        if (currentCount > 10000)
                        {
                            Logger.Warn($"#IOT cacheQueue currentCount {currentCount}");
                        }
                        //每次最多取出100条
                        while (!cacheQueue.IsEmpty && cacheObjList.Count < 100)
                        {
                            Tuple<CacheIndexDetail, object> objPair;
                            if (cacheQueue.TryDequeue(out objPair))
                            {
                                cacheObjList.Add(objPair);
                            }
                        }
                        //根据缓存key分配空间
                        foreach (var key in cacheObjList.Select(t => t.Item1.Key).Distinct())
                        {
                            DateTime dt = DateTime.Now;
                            string nowPartern = dt.ToString("yyMMddHHmm");
                            string firstPartern = string.Empty;
                            var curDatas = cacheObjList.Where(t => t.Item1.Key == key).ToList();
                            CacheIndexDetail cacheIndexDetail = curDatas.First().Item1;
                            // Minute keys use the full yyMMddHHmm stamp, and every other interval
                            // uses its first eight digits, yyMMddHH. A Minute key therefore starts
                            // a new file each minute, while Hour and Day keys start one each hour.
                            // Example: at 10:30 a Minute key "temp" gets "temp", then ten digits
                            // ending in 1030, then ".smsg".
                            if (cacheIndexDetail.IntervalType == IntervalType.Minute)
                            {
                                firstPartern = key + nowPartern + ".smsg";
                            }
                            else
                            {
                                firstPartern = key + nowPartern.Substring(0, 8) + ".smsg";
                            }
                            string year = DateTime.Now.Year.ToString();
                            string month = DateTime.Now.Month.ToString();
                            string dy = DateTime.Now.Day.ToString();
                            string hour = DateTime.Now.Hour.ToString();
                            // Folder layout is RootFilePath/key/year/month/day/hour with unpadded
                            // numbers, so month 5, day 7 and hour 9 give ".../5/7/9".
                            // GetValidFiles, HasValidFiles and ClearOvertimeCacheFiles read the
                            // same layout.
                            string dirPath = Path.Combine(new string[] { RootFilePath, key, year, month, dy, hour });
                            if (!Directory.Exists(dirPath))
                            {
                                Directory.CreateDirectory(dirPath);
                            }
                            switch (cacheIndexDetail.CacheType)
                            {
                                case CacheType.SingleObject:
                                    firstPartern = Path.Combine(dirPath, key + ".smsg").Replace("\\", "/");
                                    // A SingleObject key keeps one file per hour folder named key
                                    // plus ".smsg". That file is overwritten with the first object
                                    // of the batch; later objects for the key in the same batch
                                    // are not written.
                                    WriteObjectToFile(firstPartern, curDatas.First().Item2);
                                    break;
                                case CacheType.List:
                                    firstPartern = Path.Combine(dirPath, firstPartern).Replace("\\", "/");
                                    var cacheList = curDatas.Select(t => t.Item2).ToList();
                                    // The stamped name is mapped to a partition file under 10 MiB
                                    // before the append.
                                    firstPartern = GetPartitionFile(firstPartern);
                                    AppendToListFile(firstPartern, cacheList);
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Warn($"IOT缓存错误：{ex}");
                    }
                    await Task.Delay(200);
                }
            });
        }
        /// <summary>
        /// 获取分片文件
        /// </summary>
        /// <returns></returns>
        private string GetPartitionFile(string path)
        {
            // Chooses which numbered partition of a stamped name to append to. If no file in the
            // folder starts with the base name, it returns base_0.smsg. If any existing file is
            // under 10 MiB, it returns that file. If all are at least 10 MiB, it takes the newest
            // by write time, reads its "_N" suffix (say "_2"), and returns base_3.smsg, which
            // AppendAllLines then creates.
            string filePath = string.Empty;
            long maxSize = 10 * 1024 * 1024;
            string fileName = Path.GetFileName(path);
            // The base name is everything before the first dot. Existing partitions are found by
            // that prefix, so base_0.smsg, base_1.smsg and so on all match.
            string fileNameSplit = fileName.Split(new char[] { '.' })[0];
            string directory = Path.GetDirectoryName(path);
            var fileArr = Directory.GetFiles(directory, fileNameSplit + "*").Select(t => new FileInfo(t));
            if (fileArr != null && fileArr.Count() > 0)
            {
                // The under-limit file chosen is whichever one the directory listing returns
                // first; no sorting happens on this path.
                var fileMin = fileArr.FirstOrDefault(t => t.Length < maxSize);
                if (fileMin != null)
                {
                    filePath = fileMin.FullName;
                }
                else
                {
                    fileMin = fileArr.OrderByDescending(t => t.LastWriteTime).First();
                    string pattern = @"_[0-9]+";
                    Regex regex = new Regex(pattern);
                    var matchStr = regex.Match(fileMin.Name);
                    int newIndex = Convert.ToInt32(matchStr.Value.Substring(1)) + 1;
                    string newFileName = string.Format("{0}_{1}", fileNameSplit, newIndex);
                    // Replacing the base name inside the original file name keeps the ".smsg"
                    // extension.
                    fileName = fileName.Replace(fileNameSplit, newFileName);
                    filePath = Path.Combine(directory, fileName);
                }
            }
            else
            {
                filePath = Path.Combine(directory, string.Format("{0}_{1}.smsg", fileNameSplit, 0));
            }
            // Normalized so the returned path matches the fileLocks keys and the paths
            // GetValidFiles returns.
            filePath = filePath.Replace("\\", "/");
            return filePath;
        }
        /// <summary>
        /// 清理缓存信息
        /// </summary>
        private void ClearCache()
        {
            try
            {
                for (int i = 0; i < cacheIndex.Data.Count; i++)
                {
                    var item = cacheIndex.Data[i];
                    var paths = GetValidFiles(item.Key);
                    if (paths?.Count > 0)
                    {
                        if (item.CacheDeadLine > decimal.Zero)
                        {
                            string curPath = Environment.CurrentDirectory;
                            // Disk usage is read from the fixed drive whose root name prefixes the
                            // process's current directory, not from the cache folder's drive. If
                            // no drive matches, the usage check is skipped for the key.
                            var drives = DriveInfo.GetDrives().FirstOrDefault(t => t.DriveType == DriveType.Fixed && curPath.StartsWith(t.Name));
                            //当前磁盘容量
                            if (drives != null)
                            {
                                // Usage percent, floored. Example: 20 GB free of 100 GB gives
                                // floor((1 - 0.2) * 100) = 80. That value is compared with
                                // CacheDeadLine as a percentage, so a limit of 75 triggers a
                                // delete.
                                decimal curDeadLine = (int)Math.Floor((1 - ((double)drives.TotalFreeSpace / (double)drives.TotalSize)) * 100);
                                if (curDeadLine > item.CacheDeadLine)
                                {
                                    // Only one file is deleted per key per pass, the oldest by
                                    // write time. Because the pass runs once a minute, a full disk
                                    // drains one file per minute per key.
                                    string delFile = paths.OrderBy(t => File.GetLastWriteTime(t)).FirstOrDefault();
                                    // Locking the path's existing object here and again inside
                                    // DelCacheFile works because Monitor locks are reentrant for
                                    // the same thread.
                                    if (fileLocks.TryGetValue(delFile, out object lockObj))
                                    {
                                        if (lockObj != null)
                                        {
                                            lock (lockObj)
                                            {
                                                DelCacheFile(delFile);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        DelCacheFile(delFile);
                                    }
                                }
                            }
                        }
                        if (item.CacheSize > decimal.Zero)
                        {
                            // Size is summed in KB, with each file rounded to two decimals, and
                            // compared with CacheSize in the same unit. Example: three files of
                            // 1536 bytes give 1.5 + 1.5 + 1.5 = 4.5, which exceeds a CacheSize of
                            // 4.
                            decimal size = 0;
                            foreach (var path in paths)
                            {
                                FileInfo fileInfo = new FileInfo(path);
                                size += Math.Round(((decimal)fileInfo.Length / 1024), 2);
                            }
                            if (size > item.CacheSize)
                            {
                                string delFile = paths.OrderBy(t => File.GetLastWriteTime(t)).FirstOrDefault();
                                if (fileLocks.TryGetValue(delFile, out object lockObj))
                                {
                                    if (lockObj != null)
                                    {
                                        lock (lockObj)
                                        {
                                            DelCacheFile(delFile);
                                        }
                                    }
                                }
                                else
                                {
                                    DelCacheFile(delFile);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("清理缓存文件出错：" + ex.Message);
            }
        }

        /// <summary>
        /// 清理过期缓存文件
        /// </summary>
        /// <returns></returns>
        private void ClearOvertimeCacheFiles()
        {
            try
            {
                List<string> filePaths = new List<string>();
                List<string> curFilePaths = new List<string>();
                DateTime dt = DateTime.Now;
                DateTime validTime = DateTime.Now;
                long validDate = 0;
                for (int i = 0; i < cacheIndex.Data.Count; i++)
                {
                    string partern = string.Empty;
                    switch (cacheIndex.Data[i].IntervalType)
                    {
                        case IntervalType.Minute:
                            validTime = dt.AddMinutes(-cacheIndex.Data[i].Overtime);
                            // Minute cutoffs are compared as ten-digit yyMMddHHmm numbers, and
                            // hour or day cutoffs as eight-digit yyMMddHH numbers. These match the
                            // stamps the Cache loop writes, so numeric order equals time order
                            // within one century.
                            validDate = Convert.ToInt64(validTime.ToString("yyMMddHHmm"));
                            break;
                        case IntervalType.Hour:
                            validTime = dt.AddHours(-cacheIndex.Data[i].Overtime);
                            validDate = Convert.ToInt64(validTime.ToString("yyMMddHH"));
                            break;
                        // Day keys, and any other interval, count Overtime in days.
                        default:
                            validTime = dt.AddDays(-cacheIndex.Data[i].Overtime);
                            validDate = Convert.ToInt64(validTime.ToString("yyMMddHH"));
                            break;
                    }
                    string year = validTime.Year.ToString();
                    string month = validTime.Month.ToString();
                    string dy = validTime.Day.ToString();
                    string hour = validTime.Hour.ToString();
                    string nowDir = Path.Combine(RootFilePath, cacheIndex.Data[i].Key);
                    List<string> overtimeDirs = new List<string>();
                    if (Directory.Exists(nowDir))
                    {
                        var findDirs = Directory.GetDirectories(nowDir, "*", SearchOption.AllDirectories).Select(t => t.Replace("\\", "/"));
                        // Keeps only folders whose last four path segments are all numbers, that
                        // is, the year/month/day/hour level. The year, month and day folders
                        // themselves have fewer numeric segments and are skipped.
                        partern = @"([\d]+/){3}[\d]+$";
                        Regex regex = new Regex(partern);
                        findDirs = findDirs.Where(t => regex.IsMatch(t)).Distinct();
                        overtimeDirs = new List<string>();
                        foreach (var findDir in findDirs)
                        {
                            //获取文件夹对应的时间，如果文件夹时间大于有效时间则不进行删除
                            var split = regex.Match(findDir).Value.Split(new char[] { '/' });
                            int findyear = int.Parse(split[0]);
                            int findmonth = int.Parse(split[1]);
                            int finddy = int.Parse(split[2]);
                            int findhour = int.Parse(split[3]);
                            // A folder whose numbers do not form a valid date and hour throws
                            // here, which ends the pass for every later key.
                            var dirtime = new DateTime(findyear, findmonth, finddy, findhour, 0, 0);
                            if (validTime >= dirtime)
                            {
                                var dirFiles = Directory.GetFiles(findDir);
                                if (dirFiles != null && dirFiles.Length > 0)
                                {
                                    overtimeDirs.AddRange(dirFiles);
                                }
                            }
                        }
                        // The lookbehind anchors on the escaped key and the lookahead on the first
                        // underscore. For a name like "temp" + digits + "_2.smsg", the match is
                        // the stamp digits alone.
                        partern = @"(?<=^" + Regex.Escape(cacheIndex.Data[i].Key) + @")[\d]+(?=_)";
                        Regex dateregex = new Regex(partern);
                        //删除超时文件
                        foreach (var file in overtimeDirs)
                        {
                            // A file name without such a stamp gives an empty match, and
                            // Convert.ToInt64 throws on the empty string, which ends the pass.
                            long fileDate = Convert.ToInt64(dateregex.Match(Path.GetFileName(file)).Value);
                            if (fileDate <= validDate)
                            {
                                var lockObj = GetFilelock(file);
                                if (lockObj != null)
                                {
                                    lock (lockObj)
                                    {
                                        DelCacheFile(file);
                                    }
                                }
                                else
                                {
                                    DelCacheFile(file);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("清理过期缓存文件出错：" + ex.Message);
            }
        }

        /// <summary>
        /// Returns the lock object for a path, adding a new one if none is stored, so it never
        /// returns null. Lookup and add run under lockStr, so they form one step with respect to
        /// other GetFilelock calls.
        /// </summary>
        public object GetFilelock(string filePath)
        {
            lock (lockStr)
            {
                if (fileLocks.TryGetValue(filePath, out object obj))
                {
                    return obj;
                }
                else
                {
                    object item = new object();
                    fileLocks.TryAdd(filePath, item);
                    return item;
                }
            }
        }

        /// <summary>
        /// Adds without taking lockStr. If an entry already exists it returns false, and the
        /// callers then use the stored object through GetFilelock.
        /// </summary>
        private bool AddFileLock(string path, object obj)
        {
            return fileLocks.TryAdd(path, obj);
        }

        /// <summary>
        /// Empty keys are ignored, and removing a path that has no entry does nothing.
        /// </summary>
        public void DelFileLock(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }
            fileLocks.TryRemove(key, out object obj);
        }

        /// <summary>
        /// Only clears the flag. The loops stop at their next check; queued items not yet written
        /// stay in memory and are not flushed, and the mutex is not disposed.
        /// </summary>
        public void Dispose()
        {
            this.isStart = false;
        }

        /// <summary>
        /// Rewrites the whole file as one JSON line per item, truncating the old content. Stripping
        /// Environment.NewLine from each serialized item keeps one item per line for the line
        /// readers. GetFilelock runs even when isLock is false, so the path gets a fileLocks entry
        /// either way, and only isLock decides which branch runs.
        /// </summary>
        public void UpdateCacheFile<T>(string filePath, List<T> data,bool isLock=true)
        {
            object lockObj = GetFilelock(filePath);
            if (isLock && lockObj != null)
            {
                lock (lockObj)
                {
                    using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            foreach (var item in data)
                            {
                                string str = JsonConvert.SerializeObject(item);
                                str = str.Replace(Environment.NewLine, "");
                                sw.WriteLine(str);
                            }
                        }
                    }
                }
            }
            else
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        foreach (var item in data)
                        {
                            string str = JsonConvert.SerializeObject(item);
                            str = str.Replace(Environment.NewLine, "");
                            sw.WriteLine(str);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects files depth-first. The pattern filters only the top folder; every subfolder is
        /// listed with "*". Example: "*.smsg" on the root returns the root's .smsg files plus all
        /// files in its subfolders.
        /// </summary>
        public string[] GetDirAllFiles(string path,string parttern= "*")
        {
            List<string> datas = new List<string>();
            var files = Directory.GetFiles(path, parttern);
            if (files != null)
            {
                datas.AddRange(files);
            }
            var dirs = Directory.GetDirectories(path);
            foreach (var item in dirs)
            {
                datas.AddRange(GetDirAllFiles(item, "*"));
            }
            return datas.ToArray();
        }

        /// <summary>
        /// 清空空文件夹
        /// </summary>
        public void ClearEmptyDir()
        {
            try
            {
                if (Directory.Exists(RootFilePath))
                {
                    DateTime dt = DateTime.Now;
                    string year = dt.Year.ToString();
                    string month = dt.Month.ToString();
                    string dy = dt.Day.ToString();
                    string hour = dt.Hour.ToString();

                    foreach (var item in cacheIndex.Data)
                    {
                        string nowKeyDir = Path.Combine(RootFilePath, item.Key);
                        if (Directory.Exists(nowKeyDir))
                        {
                            string nowDir = Path.Combine(new string[] { nowKeyDir, year, month, dy, hour });
                            // The exclusion is a plain string comparison against a Path.Combine
                            // result, so it applies only when both paths use the same separators.
                            var folders = Directory.GetDirectories(nowKeyDir, "*", SearchOption.AllDirectories).ToList().Where(t => t != nowDir).ToList();
                            foreach (var folder in folders)
                            {
                                var files = Directory.GetFiles(folder);
                                if (files?.Length == 0)
                                {
                                    var subFolder = Directory.GetDirectories(folder);
                                    if (subFolder?.Length == 0)
                                    {
                                        Directory.Delete(folder);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("清理空文件夹出错：" + ex.Message);
            }
        }

        /// <summary>
        /// Deletes every file under the key's folder, each inside its path lock. The folders stay
        /// until ClearEmptyDir removes them, and the key stays in the index. A key with no folder
        /// returns without error.
        /// </summary>
        public void ClearAllCache(string key)
        {
            string root = Path.Combine(RootFilePath, key);
            if (!Directory.Exists(root))
            {
                return;
            }
            var paths = Directory.GetFiles(root, "*", SearchOption.AllDirectories);
            foreach (var path in paths)
            {
                var lockObj = GetFilelock(path);
                if (lockObj != null)
                {
                    lock (lockObj)
                    {
                        DelCacheFile(path);
                    }
                }
                else
                {
                    DelCacheFile(path);
                }
            }
        }

        /// <summary>
        /// Writes the queue length and the lock-map size into the caller's dictionary.
        /// Dictionary.Add throws if either name is already present, so the dictionary passed in
        /// must not contain them.
        /// </summary>
        public void GetMemoryQueueInfo(Dictionary<string, int> dic)
        {
            dic.Add("cacheQueue", cacheQueue.Count);
            dic.Add("fileLocks", fileLocks.Count);
        }
    }
}
