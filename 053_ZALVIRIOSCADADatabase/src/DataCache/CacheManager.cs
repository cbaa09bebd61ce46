/*
 * Buffers measurement points in memory and, when offline caching is on, in cache files, then
 * writes them to the database client from two background threads. AddCache appends to the current
 * buffer under a lock. The queue thread seals that buffer into a queue when its time window
 * expires or it outgrows the configured size, drops the oldest buffers beyond the queue limit, and
 * starts disk and memory checks. The submit thread reconnects when needed, then either submits the
 * next queued buffer or, when the first pending cache file is not held in memory, hands that file
 * to recovery. Queries merge the in-memory buffers and can also read cache files that are not in
 * memory; Stop flushes what remains, while Dispose only tells the threads to end.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;

using Newtonsoft.Json;

using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.DataHelper.Entities;
using ZALVIRIO.SCADA.DataHelper.Mapping;
using ZALVIRIO.SCADA.Database.OfflineCache;
using ZALVIRIO.SCADA.DataHelper.Utilities;
using ZALVIRIO.SCADA.Database.DataCache.Interface;

namespace ZALVIRIO.SCADA.Database.DataCache
{
    /// <summary>
    /// Both worker threads and the disk watcher callbacks share the fields below, and only the
    /// buffer swap is locked, so flags such as _disconnected, _unStored and _offlineEnabled can be
    /// changed from any of them.
    /// </summary>
    public class CacheManager : IDisposable, ICacheManager
    {
        #region Field

        /// <summary>
        /// Starts true so the first AutoSubmit pass runs CheckDatabaseConnect before any submit is
        /// tried. Connect and DisConnect flip it, and a failed insert or a failed recovery sets it
        /// back.
        /// </summary>
        private bool _disconnected = true;

        // True until the thread is started, so Stop does not wait for a thread that never ran.
        private bool _queueProcessThreadEnded = true;

        /// <summary>
        /// Cleared just before AutoSubmit starts and set when its loop exits; Stop waits on it
        /// together with _queueProcessThreadEnded.
        /// </summary>
        private bool _autoSubmitThreadEnded = true;

        /// <summary>
        /// Sealed buffers waiting for submission, oldest first. HandleQueue enqueues;
        /// HandleAutoSubmit, HandleDropCache and Stop dequeue; QueryCache and CheckCacheState read
        /// it without taking the lock.
        /// </summary>
        private readonly ConcurrentQueue<MearsurementDatas> _caches = new ConcurrentQueue<MearsurementDatas>();

        /// <summary>
        /// Watches the database storage directory. It stays null unless the client is a local
        /// InfluxDB service whose StorageDir exists.
        /// </summary>
        private DiskLimitManager _diskLimitManager;

        /// <summary>
        /// Watches the project folder, and its handlers switch _offlineEnabled rather than
        /// _unStored.
        /// </summary>
        private DiskLimitManager _projectdiskManager;

        private bool _exit;

        private IDBClient _dBClient;

        private DatabaseStrategies _databaseStrategies;

        /// <summary>
        /// Point count a buffer may exceed before QueueProcess seals it; read from CacheSize in
        /// Init.
        /// </summary>
        private int _cacheSize;

        /// <summary>
        /// Counts points handed to InsertPoints. Submit adds them before the insert result is
        /// known, so points of failed inserts are included; Stop logs it as OutCount.
        /// </summary>
        private int _savedCount;

        /// <summary>
        /// Counts points accepted by AddCache; Stop logs it as InCount.
        /// </summary>
        private long _addcount;

        /// <summary>
        /// When true, HandleAutoSubmit does not insert dequeued buffers and registers their files
        /// for later replay instead. SotreSwitch and the storage ceiling handler set it.
        /// </summary>
        private bool _unStored;

        private string _cacheFilePath;

        private bool _offlineEnabled;

        private List<string> _Measurements;

        /// <summary>
        /// Seconds a buffer may stay open before it is sealed; passed to TimePolicy.
        /// </summary>
        private int _cacheTime;

        private TimePolicy _timePolicy;

        private DataRecoveryManager DataRecoveryManager;


        /// <summary>
        /// The buffer now receiving points. HandleQueue replaces it with a new one rather than
        /// clearing it.
        /// </summary>
        private MearsurementDatas _cache;

        private IDbLog _log;
        /// <summary>
        /// Subfolder under the project path that holds the cache files.
        /// </summary>
        private const string _fileFolder = "Caches";

        private const string RecovertFaild = "RecovertFaild";
        private const string DeleteFaild = "DeleteFaild";
        private const string ProjectDir = "ProjectDirCheck";


        public event EventHandler Connected;

        public event EventHandler DisConnected;

        /// <summary>
        /// Buffer whose insert is in progress. Submit sets it so queries, GetMemoryFileName and
        /// CheckCacheState still see its points and file after it leaves the queue;
        /// HandleAutoSubmit clears it once Submit returns.
        /// </summary>
        private MearsurementDatas savingCache = null;

        /// <summary>
        /// Queue length limit. HandleDropCache discards the oldest buffers beyond it, and
        /// HandleAutoSubmit stops inserting while the remaining count exceeds it. It stays zero
        /// until Init reads MaxCachingCount.
        /// </summary>
        private int _maxCachingCount = 0;

        private string _moudleName;

        /// <summary>
        /// Retention policy name passed to InsertPoints; replaced by the strategy's RpName only
        /// when AutoEnabled is true.
        /// </summary>
        private string _rpname = "autogen";

        //投递计数
        private int dropInterval = 0;
        /// <summary>
        /// Counts HandleDelete calls; the cleanup body runs only while it is zero.
        /// </summary>
        private int deleteFileInterval = 0;

        //通知设置计数
        private const int dropLogIntervalSet = 6000;
        private const int checkDatabaseIntervalSet = 1000;
        /// <summary>
        /// HandleDelete increments the counter and resets it once it exceeds this value, so the
        /// counter runs from 0 to 1000 and cleanup runs once every 1001 calls. That is roughly
        /// every 100 seconds at the submit loop's 100 ms sleep.
        /// </summary>
        private const int deleteFileIntervalSet = 1000;

        /// <summary>
        /// Folder names that DeleteEmptyFolder keeps during cleanup.
        /// </summary>
        private List<string> _exclue;

        #endregion

        /// <summary>
        /// Last buffer sealed by HandleQueue. CheckCacheState also matches the pending file against
        /// it, which covers a buffer already dequeued but not yet marked as in flight.
        /// </summary>
        private MearsurementDatas oldCache;

        private GccollectManager _gcCollectManager;

        /// <summary>
        /// Holds cache file names registered for later replay; CheckCacheState and recovery work on
        /// its first file name.
        /// </summary>
        private CacheFileManager _cacheFileManager;

        #region Func

        /// <summary>
        /// The order of setup matters. The project disk watcher is built from the unchanged project
        /// path, the database disk watcher only for a local InfluxDB client, and Init then creates
        /// the Caches folder, the first buffer and both worker threads.
        /// </summary>
        public CacheManager(IDBClient dBClient, DatabaseStrategies databaseStrategies, string cacheFilePath, IDbLog log,
          bool offlineEnabled = true, IAsyncNotify notifier = null, List<string> Measurements = null)
        {
            _log = log;
            _exclue = new List<string>() { DeleteFaild, RecovertFaild};
            _dBClient = dBClient;
            _databaseStrategies = databaseStrategies;
            _unStored = false;
            _cacheFilePath = cacheFilePath;
            _offlineEnabled = offlineEnabled;
            _Measurements = Measurements;
            // The first measurement name, or null when none is given, is used to name the buffers
            // and the file manager.
            _moudleName = Measurements?.FirstOrDefault();
            // This runs before Init moves _cacheFilePath into the Caches subfolder, so the
            // project-level check watches the project path. It sets StorageDir and
            // CheckInterval on its own copy of the DiskSpaceLimit object, so CreateDiskLimitManager
            // below receives the original values.
            _projectdiskManager = CreateProjectDicskManager(databaseStrategies?.DiskSpaceLimit, notifier);

            // The database disk check is set up only for a local InfluxDB service, since its
            // StorageDir must exist as a local directory.
            if (dBClient is IInfluxDBAccess
                 && dBClient.Configuration.IsLoaclService())
            {
                _diskLimitManager = CreateDiskLimitManager(databaseStrategies?.DiskSpaceLimit, notifier);
            }
            Init();
        }

        private void Init()
        {
            try
            {
                // From here on, _cacheFilePath points at the Caches subfolder, which every buffer,
                // the file manager and recovery use.
                _cacheFilePath = CreateCacheFolder(_cacheFilePath, _fileFolder);

                _cache = new MearsurementDatas(
                  _cacheSize,
                  _cacheTime,
                  _cacheFilePath,
                  _moudleName,
                  _log,
                  _offlineEnabled
                  );
                _cacheFileManager = new CacheFileManager(_cacheFilePath, _moudleName, _log);

                if (_databaseStrategies != null)
                {
                    _cacheTime = _databaseStrategies.CacheTime;
                }
                // The policy tracks the start of the current buffer window; QueueProcess asks it
                // whether the window has expired and refreshes it after each seal.
                _timePolicy = new TimePolicy(TimeSpan.FromSeconds(_cacheTime));
                if (_databaseStrategies != null)
                {
                    _cacheSize = Convert.ToInt32(_databaseStrategies.CacheSize);
                }
                if (_databaseStrategies != null)
                {
                    _maxCachingCount = Convert.ToInt32(_databaseStrategies.MaxCachingCount);
                }

                _gcCollectManager = CreateGcCollectManager(_databaseStrategies?.Gc_Interval);
                //历史数据恢复进程
                if (_offlineEnabled)
                {
                    // Recovery is created only when offline caching is on at this point; elsewhere
                    // it is reached through null-conditional calls.
                    DataRecoveryManager = new DataRecoveryManager(_dBClient, _log, _cacheFileManager, _cacheFilePath, _databaseStrategies?.RpName);
                }
                var _queueProcessThread = new Thread(QueueProcess) { IsBackground = true };
                // Each ended flag is cleared just before its thread starts, so Stop waits only for
                // threads that were actually launched.
                _queueProcessThreadEnded = false;
                _queueProcessThread.Start();
                // The submit thread drains the queue and also handles reconnection, recovery and
                // file cleanup.
                var _autoSubmitThread = new Thread(AutoSubmit)
                {
                    Priority = ThreadPriority.Highest,
                    IsBackground = true
                };
                _autoSubmitThreadEnded = false;
                _autoSubmitThread.Start();
                if (_databaseStrategies != null && _databaseStrategies.AutoEnabled == true)
                {
                    _rpname = _databaseStrategies.RpName;
                }
            }

            catch (Exception ex)
            {
                // A failure is only logged, and the steps after the failing one, such as starting
                // the threads, do not run.
                _log.Error("离线文件恢复初始化出错:" + ex.Message);
            }
        }
        /// <summary>
        /// Raises Connected with a null sender before clearing the flag, so handlers still see
        /// IsConnected as false.
        /// </summary>
        void Connect()
        {
            Connected?.Invoke(null, new EventArgs());
            _disconnected = false;
        }
        /// <summary>
        /// Raises DisConnected before setting the flag, so handlers see the state from before the
        /// change.
        /// </summary>
        void DisConnect()
        {
            DisConnected?.Invoke(null, new EventArgs());
            _disconnected = true;
        }

        /// <summary>
        /// 内存查询
        /// </summary>
        /// <param name="objPaths"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public MearsurementDatas QueryCache(List<string> objPaths, DateTime startTime, DateTime endTime)
        {
            // Queries three in-memory sources in parallel: the current buffer, the queued buffers
            // taken as a ToList snapshot, and the buffer being inserted. The results are merged in
            // that order: in-flight with queued, then current. Any exception is logged and null is
            // returned instead of a partial result.
            try
            {
                List<MearsurementDatas> queue = new List<MearsurementDatas>();
                queue.Add(_cache);

                Task<MearsurementDatas> task_mem = GetMearsurementDatas(objPaths, queue, startTime, endTime);
                Task<MearsurementDatas> task_cachesmem = GetMearsurementDatas(objPaths, _caches.ToList(), startTime, endTime);
                List<MearsurementDatas> newsavingCache = new List<MearsurementDatas>();
                newsavingCache.Add(savingCache);
                Task<MearsurementDatas> task_savingCachemem = GetMearsurementDatas(objPaths, newsavingCache, startTime, endTime);


                Task.WaitAll(task_mem, task_cachesmem, task_savingCachemem);
                MearsurementDatas cacheData = new MearsurementDatas();
                return MergeMearsurements(MergeMearsurements(task_savingCachemem.Result, task_cachesmem.Result), task_mem.Result);
            }
            catch (Exception ex)
            {
                _log?.Error("QueryCache Error:" + ex.Message + " " + ex.StackTrace);
            }

            return null;

        }
        /// <summary>
        /// //文件查询
        /// </summary>
        /// <param name="objPaths"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public Task<MearsurementDatas> QueryCachefile(List<string> objPaths, DateTime startTime, DateTime endTime, bool? isDesc, int maxCount)
        {
            // Runs on a pool task and blocks that task on the file read's Result.
            return Task<MearsurementDatas>.Factory.StartNew(() =>
            {
                MearsurementDatas mides = new MearsurementDatas();
                mides.MearsureMents = new ConcurrentDictionary<string, PointItems>();
                // Reads only files in the time range that are not in memory, not recovery-failed
                // and not delete-failed, so its points do not overlap QueryCache. It keeps points
                // inside startTime to endTime inclusive and groups them by measurement.
                foreach (var item in OfflineCacheManager.GetPointsFromCachefileAsync(GetExceptMemoryFiles(FileHelper.GetFileName(_cacheFilePath, startTime, endTime)).ToList(), objPaths).Result
                    .Where(i => i.Timestamp >= startTime && i.Timestamp <= endTime).GroupBy(i => i.Measurement))
                {
                    //limit
                    IEnumerable<Point> test;
                    PointItems pointitems = new PointItems();
                    // Order is ascending unless isDesc converts to true. maxCount applies to each
                    // measurement separately, so maxCount 100 with two measurements can return 200
                    // points.
                    if (!UtilConvert.ObjToBool(isDesc))
                    {
                        test = item.OrderBy(t => t.Timestamp).Take(maxCount);
                    }
                    else
                    {
                        test = item.OrderByDescending(t => t.Timestamp).Take(maxCount);
                    }
                    // Keys must be unique within a measurement; a duplicate makes ToDictionary
                    // throw and faults the returned task.
                    var kvdict = test.ToDictionary(k => k.Key, kv => kv);
                    pointitems.Item = new ConcurrentDictionary<string, Point>(kvdict);
                    // Groups are keyed by measurement, so each TryAdd gets a distinct key.
                    mides.MearsureMents.TryAdd(item.FirstOrDefault().Measurement, pointitems);
                }

                return mides;
            });
        }

        /// <summary>
        /// Creates the project folder and the cache subfolder beneath it when they are absent, and
        /// returns the subfolder path.
        /// </summary>
        string CreateCacheFolder(string projectPath, string cacheFolder)
        {
            string cachePath = Path.Combine(projectPath, cacheFolder);
            if (!Directory.Exists(projectPath))
            {
                Directory.CreateDirectory(projectPath);
            }
            if (!Directory.Exists(cachePath))
            {
                Directory.CreateDirectory(cachePath);
            }
            return cachePath;
        }

        /// <summary>
        /// Returns an empty container when both inputs are null and newMears as is when only
        /// oldMears is null. Otherwise the result comes from oldMears.MergeMearsurement.
        /// </summary>
        static MearsurementDatas MergeMearsurements(MearsurementDatas oldMears, MearsurementDatas newMears)
        {
            MearsurementDatas meardatas = new MearsurementDatas();
            if (oldMears == null && newMears == null)
                return meardatas;

            if (oldMears == null)
                meardatas = newMears;
            else
                meardatas = oldMears.MergeMearsurement(newMears);
            return meardatas;
        }

        /// <summary>
        /// Folds every given buffer into a fresh container on a pool task, then filters it by paths
        /// and time range through QueryPoints, so callers can wait on several sources at once.
        /// </summary>
        public Task<MearsurementDatas> GetMearsurementDatas(List<string> objPaths, List<MearsurementDatas> mearesuresMents, DateTime startTime, DateTime endTime)
        {
            return Task<MearsurementDatas>.Factory.StartNew(() =>
            {
                MearsurementDatas mearsurement = new MearsurementDatas();
                foreach (var mearsurementdatas in mearesuresMents)
                {
                    mearsurement.MergeMearsurement(mearsurementdatas);
                }
                return mearsurement.QueryPoints(objPaths, startTime, endTime);

            });
        }

        public void AddRangeCache(object[] insertobj, string tableName = null)
        {

        }

        /// <summary>
        /// A null point counts as accepted and returns true. The method returns false only when the
        /// buffer's Add throws, and that exception is discarded.
        /// </summary>
        public bool AddCache(Point point)
        {
            if (point == null)
            {
                return true;
            }
            // Holding the lock keeps HandleQueue from swapping _cache between reading the field
            // and adding to it.
            lock (lockobj)
            {
                try
                {
                    _cache.Add(point.Measurement, point);
                    Interlocked.Increment(ref _addcount);
                    return true;
                }
                catch (Exception ex)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 为cache添加数据，需要保证insertobj中数据无有误
        /// </summary>
        /// <param name="insertobj"></param>
        /// <param name="tableName"></param>
        public bool AddCache(object insertobj, string tableName = null)
        {
            // Unlike the Point overload, conversion also runs under the lock, and a conversion
            // failure returns false; a null object returns true without adding anything.
            try
            {
                if (insertobj != null)
                {
                    //将类名设置为表名
                    if (string.IsNullOrEmpty(tableName))
                    {
                        // Without a table name, the runtime type name becomes the measurement, so
                        // an instance of class Foo goes to measurement "Foo".
                        tableName = insertobj.GetType().Name;
                    }
                    lock (lockobj)
                    {
                        var point = MappingCache.ConvertToPoint(insertobj);
                        point.Measurement = tableName;
                        _cache.Add(tableName, point);
                        Interlocked.Increment(ref _addcount);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        public bool IsConnected
        {
            get
            {
                // Reflects the last CheckDatabaseConnect, Submit or recovery outcome; reading it
                // does not probe the database.
                return !_disconnected;
            }
        }
        /// <summary>
        /// 缓存提交
        /// </summary>
        /// <param name="cache">缓存项</param>
        /// <param name="count">数量</param>
        protected void Submit(MearsurementDatas cache, int? count = null)
        {
            // Null or empty buffers return early without touching savingCache or the counter. A
            // successful insert deletes the buffer's file when offline caching is on. A failed
            // insert registers that file for replay and switches to disconnected, so the next
            // AutoSubmit pass reconnects before submitting again.
            try
            {
                var insertPoints = cache?.GetPoints();
                if (insertPoints == null || !insertPoints.Any())
                {
                    return;
                }
                // Set before the insert so the in-flight points stay visible to QueryCache and
                // CheckCacheState.
                savingCache = cache;

                Interlocked.Add(ref _savedCount, insertPoints.Count);

                if (_dBClient.InsertPoints(insertPoints, _rpname))
                {
                    if (_offlineEnabled)
                    {
                        cache.DeleteFileAsync();
                    }
                    cache = new MearsurementDatas();
                }
                else
                {
                    _cacheFileManager.Add(cache?.CacheFileInfo?.FullName);
                    DisConnect();
                }
            }
            catch (Exception ex)
            {
                _log?.Error($"数据存储失败,{ex.Message},堆栈:{ex.StackTrace}");
            }

        }

        //获取当前查询的文件数据
        private IEnumerable<CacheFileInfo> GetExceptMemoryFiles(FileInfo[] fieldInfos)
        {
            // Builds one exclusion list from recovery-failed files, files of in-memory buffers and
            // delete-failed files, then returns the remaining files as CacheFileInfo sorted by
            // timestamp. A null input gives an empty sequence.
            List<string> merge = new List<string>();
            if (fieldInfos == null)
            {
                return new List<CacheFileInfo>();
            }
            merge = DataRecoveryManager?.GetRecoveryFailed() ?? new List<string>();
            var memoryFieldName = GetMemoryFileName();
            var deleteFaildName = FileHelper.GetDeleteFailed(_cacheFilePath);

            if (memoryFieldName != null && memoryFieldName.Any())
            {
                merge.AddRange(memoryFieldName);
            }
            if (deleteFaildName != null && deleteFaildName.Any())
            {
                merge.AddRange(deleteFaildName);
            }
            // Exclusion uses an exact FullName match, so a path must be spelled the same way in
            // every source to be excluded.
            return fieldInfos.Where(n => !merge.Contains(n.FullName)).Select(n => new CacheFileInfo(n.FullName)).OrderBy(t => t.TimeStamp);
        }

        List<string> GetMemoryFileName()
        {
            // Collects the file names of the in-flight, queued and current buffers. A name can be
            // null when a buffer has no file, and an exception during enumeration returns the
            // names gathered so far.
            List<string> fileName = new List<string>();
            try
            {
                if (savingCache != null)
                {
                    fileName.Add(savingCache?.CacheFileInfo?.FullName);
                }
                if (_caches?.Count > 0)
                {
                    foreach (var c in _caches)
                    {
                        fileName.Add(c?.CacheFileInfo?.FullName);
                    }
                }
                if (_cache != null)
                {
                    fileName.Add(_cache?.CacheFileInfo?.FullName);
                }
            }
            catch (Exception ex)
            {
            }
            return fileName;
        }

        /// <summary>
        /// 队列调度
        /// </summary>
        void HandleQueue()
        {
            // Under the lock, seals the current buffer. A new buffer takes its place before the
            // old one is queued and remembered in oldCache, so AddCache never writes into a queued
            // buffer. An empty buffer is left open.
            lock (lockobj)
            {
                if (_cache?.Count <= 0)
                    return;

                var _oldcache = _cache;
                _cache = new MearsurementDatas(
                    _cacheSize,
                   _cacheTime,
                    _cacheFilePath,
                    _moudleName,
                    _log,
                    _offlineEnabled
                    );
                _caches?.Enqueue(_oldcache);
                oldCache = _oldcache;

                if (_offlineEnabled)
                {
                    // The old file's close is started here but not awaited.
                    _oldcache?.CloseFileAsync();
                }
            }
        }

        public void OfflineSwitch()
        {
            // Affects buffers created afterwards, file deletion on submit and the cleanup pass;
            // the project disk watcher can also change this flag.
            _offlineEnabled = !_offlineEnabled;
        }

        void QueueProcess()
        {
            // Loops about every 10 ms until _exit. It seals the buffer when the time window has
            // expired with data present, or when the buffer holds more than _cacheSize points;
            // with CacheSize 1000, the pass after the 1001st point seals it. It then trims the
            // queue.
            while (!_exit)
            {
                if (_cache != null)
                {
                    // Count is read here without the lock; HandleQueue checks again for an empty
                    // buffer under the lock.
                    if ((_timePolicy != null && _timePolicy.IsExpire() && _cache.Count > 0) || _cache.Count > _cacheSize)
                    {
                        _timePolicy.RefreshActivityTime(DateTime.Now);
                        HandleQueue();
                    }
                }
                HandleDropCache();
                //硬盘占用检查
                Task.Factory.StartNew(() => { _diskLimitManager?.Check(); _projectdiskManager?.Check(); });
                Task.Factory.StartNew(() => { _gcCollectManager?.Check(); });
                Thread.Sleep(10);
            }

            _queueProcessThreadEnded = true;
        }
        /// <summary>
        /// 自动提交
        /// </summary>
        void HandleAutoSubmit()
        {
            // Dequeues at most one buffer per call. The buffer is inserted only when connected,
            // storage is not paused and the remaining queue is within _maxCachingCount. Otherwise
            // its file is registered for later recovery and the same size warning is logged, even
            // when the cause is a pause.
            if (_caches.TryDequeue(out MearsurementDatas cache))
            {
                if (_disconnected == false && _unStored == false && _caches?.Count <= _maxCachingCount)
                {
                    // savingCache is cleared after Submit returns, whether the insert succeeded or
                    // not.
                    Submit(cache); savingCache = null;

                    return;
                }
                else
                {
                    _cacheFileManager.Add(cache?.CacheFileInfo?.FullName);
                    _log?.Warn($"缓存数据量超过预设值，缓存丢弃处理！当前缓存数量:{_caches.Count}");
                }
            }


        }

        void HandleDropCache()
        {
            // Discards the oldest queued buffers while the queue is longer than _maxCachingCount,
            // pausing 100 ms after each try; a limit of 5 with 7 queued drops two. Each dropped
            // buffer's file is registered with the file manager before the buffer is disposed.
            while (_caches?.Count > _maxCachingCount)
            {
                if (_caches.TryDequeue(out MearsurementDatas cache))
                {
                    _cacheFileManager.Add(cache?.CacheFileInfo?.FullName);
                    cache.Dispose();
                    _log?.Warn($"缓存数据量超过预设值，缓存丢弃处理！当前缓存数量:{_caches.Count}");
                }
                Thread.Sleep(100);
            }
            dropInterval++;
            if (dropInterval > dropLogIntervalSet)
            {
                dropInterval = 0;
            }

        }

        /// <summary>
        /// 存储开关
        /// </summary>
        /// <param name="unSotred"></param>
        public void SotreSwitch(bool unSotred)
        {
            // True pauses database inserts in HandleAutoSubmit; the storage ceiling handler can
            // later overwrite this value.
            _unStored = unSotred;
        }

        void CheckDatabaseConnect()
        {
            // Acts only while disconnected and only with both a client and a log. When
            // CreateDatabaseIfNotExist succeeds, the retention expiration is applied before the
            // manager is marked connected; a failure raises DisConnected again on every pass.
            if (_disconnected && _dBClient != null && _log != null)
            {
                if (DBEngine.CreateDatabaseIfNotExist(_dBClient, _log))
                {
                    DBEngine.CheckAndChangeExpirationTime(_databaseStrategies, _dBClient, _log);
                    Connect();
                }
                else
                {
                    DisConnect();
                }
            }
        }
        void AutoSubmit()
        {
            // About every 100 ms, this runs cleanup when offline caching is on, then reconnects if
            // needed.
            while (!_exit)
            {
                if (_offlineEnabled)
                {
                    HandleDelete();
                }
                CheckDatabaseConnect();
                if (_disconnected != true)
                { 
                    // When connected, either the next queued buffer is submitted because the first
                    // pending file is already in memory, or that file is replayed through
                    // DataRecoveryManager. A recovery result that does not convert to true marks
                    // the manager disconnected.
                    if (CheckCacheState(out string firstFileName))
                    {
                        HandleAutoSubmit();
                    }
                    //开启从缓存离线文件恢复
                    else if (!UtilConvert.ObjToBool(DataRecoveryManager?.HandleRecovery(firstFileName)))
                    
                    { _disconnected = true; }
                }
                Thread.Sleep(100);
            }
            _autoSubmitThreadEnded = true;
        }
        void HandleDelete()
        {
            // Each delete-failed marker holds on its first line the path of a cache file that
            // could not be removed earlier. The pass deletes that target, deletes the marker once
            // the target is gone, and then removes empty folders except the excluded ones. Errors
            // are caught per marker.
            if (deleteFileInterval == 0)
            {
                var fileinfos = FileHelper.GetDeleteFailedFileInfo(_cacheFilePath);
                if (fileinfos != null)
                {
                    foreach (var fileinfo in fileinfos)
                    {
                        try
                        {
                            if (File.Exists(fileinfo.FullName) == false)
                                return;

                            FileStream fs1 = new FileStream(fileinfo.FullName, FileMode.Open, FileAccess.Read);
                            string path;
                            using (StreamReader sr = new StreamReader(fs1))
                            {
                                path = sr.ReadLine();
                                if (path != null && File.Exists(path))
                                {
                                    FileHelper.DeleteFile(path);
                                }
                                sr.Close();
                            }
                            fs1.Close();
                            // If the marker was empty, path is null, File.Exists returns false,
                            // and the marker itself is deleted.
                            if (File.Exists(path) == false)
                            {
                                FileHelper.DeleteFile(fileinfo.FullName);
                            }
                        }
                        catch (Exception ex)
                        {
                            //ignore
                        }
                    }
                }
                FileHelper.DeleteEmptyFolder(_cacheFilePath, _exclue);
            }
            deleteFileInterval++;

            if (deleteFileInterval > deleteFileIntervalSet)
            {
                deleteFileInterval = 0;
            }
        }


        /// <summary>
        /// 开始执行
        /// </summary>
        public void Start()
        {

        }

        /// <summary>
        /// 停止执行
        /// </summary>
        public void Stop()
        {
            // Shuts down in this order: stop the database disk watcher, signal the loops and wait
            // for both to end, seal the open buffer, drain the queue by submitting or registering
            // each buffer's file, wait for any running disk check, log the counts and close the
            // last buffer's file. The caller stays blocked until all of this is done.
            _diskLimitManager?.Stop();
            _exit = true;
            // This loop waits until both worker threads have ended, so the flush below does not
            // run alongside their last iterations.
            while (!_queueProcessThreadEnded || !_autoSubmitThreadEnded)
            {
                Thread.Sleep(200);
            }
            // Seals the open buffer so its points join the drain below.
            HandleQueue();
            //缓存未恢复完成
            if (CheckCacheState(out string firstFileName))
            {
                HandleAutoSubmit();
            }

            // Loops until the queue is empty. If the oldest file is not in memory, the next
            // queued buffer's file is registered for later replay.
            while (_caches?.Count > 0)
            {
                if (CheckCacheState(out string firstFileName2))
                {
                    HandleAutoSubmit();
                }
                else if (_caches.TryDequeue(out MearsurementDatas pending))
                {
                    _cacheFileManager.Add(pending?.CacheFileInfo?.FullName);
                }
                Thread.Sleep(10);
            }

            if (_diskLimitManager != null)
            {
                // Waits for a disk check in progress, whose ceiling handler may delete shards or
                // change the storage flag.
                while (_diskLimitManager.IsChecking())
                {
                    Thread.Sleep(200);
                }
            }


            // InCount counts points added and OutCount counts points handed to inserts, so the gap
            // covers buffers dropped or left for replay.
            _log?.Debug($"InCount:{_addcount},OutCount:{_savedCount}");

            if (_offlineEnabled)
            {
                // The current buffer is the fresh one from HandleQueue; unlike the close in
                // HandleQueue, its file close is awaited here.
                _cache?.CloseFileAsync().Wait();
            }
        }

        /// <summary>
        /// 清理资源
        /// </summary>
        public void Dispose()
        {
            // Only signals the worker loops to end. It does not wait for them, flush buffers or
            // close files; Stop does those.
            _exit = true;
        }

        /// <summary>
        /// 创建内存收集
        /// </summary>
        /// <param name="interval"></param>
        /// <returns></returns>
        GccollectManager CreateGcCollectManager(int? interval)
        {
            return GccollectManagerFactory.GetGcCollectManager(_dBClient, UtilConvert.ObjToInt(interval), _log);
        }

        /// <summary>
        /// 创建磁盘用量管理器
        /// </summary>
        /// <param name="diskSpaceLimit"></param>
        /// <param name="notifier"></param>
        /// <returns></returns>
        DiskLimitManager CreateDiskLimitManager(DiskSpaceLimit diskSpaceLimit, IAsyncNotify notifier)
        {
            // Returns null with an info log when there is no limit, or when its StorageDir is
            // blank or missing. Factory or handler errors are logged as warnings and also return
            // null.
            if (diskSpaceLimit == null || string.IsNullOrWhiteSpace(diskSpaceLimit.StorageDir) || !Directory.Exists(diskSpaceLimit.StorageDir))
            {
                _log?.Info("数据库存储路径为空，无法检查");
                return null;
            }
            try
            {
                var diskLimitManger = DiskLimitManagerFactory.GetDiskLimitManager(_dBClient, diskSpaceLimit, _log);

                // Percent settings are whole numbers, so WarnPercent 80 becomes 0.8. A handler is
                // added only for a result in (0, 1], so 0 or a value above 100 disables that
                // threshold.
                var warnPercent = diskSpaceLimit.WarnPercent / 100d;
                if (warnPercent > 0 && warnPercent <= 1)
                {
                    diskLimitManger.AddHandler(warnPercent, (obj, flag, diskHandleData) =>
                    {
                        if (flag)
                        {
                            // The "p" format shows the fractions as percentages in the current
                            // culture, so 0.8 shows as about 80%.
                            string str = string.Format("警告，存储在{0}的数据超出了警告限制{1}，当前磁盘已用空间占比{2}",
                                    diskSpaceLimit.StorageDir, warnPercent.ToString("p"), diskHandleData.CurrentPercent.ToString("p"));

                            notifier?.AsyncNotify(this, "DiskSpaceLimitWarn", str);
                            _log?.Warn(str);
                        }
                    }, this);
                }

                var ceilingPercent = diskSpaceLimit.CeilingPercent / 100d;
                if (ceilingPercent > 0 && ceilingPercent <= 1)
                {
                    diskLimitManger.AddHandler(ceilingPercent, (obj, flag, diskHandleData) =>
                    {
                        if (flag)
                        {
                            string str = string.Format("警告，存储在{0}的数据超出了磁盘容量限制{1}，当前磁盘已用空间占比{2}，将要{3}",
                                    diskSpaceLimit.StorageDir, ceilingPercent.ToString("p"), diskHandleData.CurrentPercent.ToString("p"),
                                    diskSpaceLimit.StorageMode == DiskSpaceLimit.DataStorageMode.DeleteOldData ? "删除旧的数据" : "暂停存储");

                            notifier?.AsyncNotify(this, "DiskSpaceCeilingReached", str);
                            _log?.Warn(str);

                            // The DeletedOldData flag on the handler data allows one shard
                            // deletion while it stays set. PauseStorage instead stops inserts
                            // through _unStored.
                            if (diskSpaceLimit.StorageMode == DiskSpaceLimit.DataStorageMode.DeleteOldData && !diskHandleData.DeletedOldData)
                            {
                                (_dBClient as IInfluxDBAccess)?.DeleteOldShards();
                                diskHandleData.DeletedOldData = true;
                            }
                            else if (diskSpaceLimit.StorageMode == DiskSpaceLimit.DataStorageMode.PauseStorage)
                            {
                                _unStored = true;
                            }
                        }
                        else
                        {
                            // When the handler reports false, storage resumes by clearing
                            // _unStored, which also clears a pause set by SotreSwitch.
                            _unStored = false;
                        }
                    }, this);
                }
                return diskLimitManger;
            }
            catch (Exception ex)
            {
                _log?.Warn($"监控历史数据占用磁盘的功能启动失败{Environment.NewLine}{ex}");
            }
            return null;
        }
        DiskLimitManager CreateProjectDicskManager(DiskSpaceLimit diskSpaceLimit, IAsyncNotify notifier)
        {
            // Uses the same threshold scheme as CreateDiskLimitManager but for the project folder,
            // with CheckInterval fixed at 1 whatever the strategy sets. Its handlers react by
            // switching offline caching instead of database storage.
            if (diskSpaceLimit != null)
            {
                diskSpaceLimit = JsonConvert.DeserializeObject<DiskSpaceLimit>(JsonConvert.SerializeObject(diskSpaceLimit));
                diskSpaceLimit.StorageDir = _cacheFilePath;
                diskSpaceLimit.CheckInterval = 1;
            }
            if (diskSpaceLimit == null || string.IsNullOrWhiteSpace(diskSpaceLimit.StorageDir) || !Directory.Exists(diskSpaceLimit.StorageDir))
            {
                _log?.Info("工程路径为空，无法检查");
                return null;
            }
            try
            {
                var diskLimitManger = DiskLimitManagerFactory.GetDiskLimitManager(ProjectDir, diskSpaceLimit, _log);

                var warnPercent = diskSpaceLimit.WarnPercent / 100d;
                if (warnPercent > 0 && warnPercent <= 1)
                {
                    diskLimitManger.AddHandler(warnPercent, (obj, flag, diskHandleData) =>
                    {
                        if (flag)
                        {
                            string str = string.Format("警告，工程路径{0}的数据超出了警告限制{1}，当前磁盘已用空间占比{2}",
                                    diskSpaceLimit.StorageDir, warnPercent.ToString("p"), diskHandleData.CurrentPercent.ToString("p"));

                            notifier?.AsyncNotify(this, "DiskSpaceLimitWarn", str);
                            _log?.Warn(str);
                        }
                        else
                        {
                            // A false report from the warn handler re-enables offline caching,
                            // which also undoes a pause from the ceiling handler or OfflineSwitch.
                            _offlineEnabled = true;
                        }
                    }, this);
                }

                var ceilingPercent = diskSpaceLimit.CeilingPercent / 100d;
                if (ceilingPercent > 0 && ceilingPercent <= 1)
                {
                    diskLimitManger.AddHandler(ceilingPercent, (obj, flag, diskHandleData) =>
                    {
                        if (flag)
                        {
                            string str = string.Format("警告，工程路径{0}的数据超出了磁盘容量限制{1}，当前磁盘已用空间占比{2}，将要{3}",
                                    diskSpaceLimit.StorageDir, ceilingPercent.ToString("p"), diskHandleData.CurrentPercent.ToString("p"),
                                    diskSpaceLimit.StorageMode == DiskSpaceLimit.DataStorageMode.DeleteOldData ? "删除旧的数据" : "暂停存储");

                            notifier?.AsyncNotify(this, "DiskSpaceCeilingReached", str);
                            _log?.Warn(str);

                            if (diskSpaceLimit.StorageMode == DiskSpaceLimit.DataStorageMode.DeleteOldData && !diskHandleData.DeletedOldData)
                            {
                                // Cache files are deleted only while disconnected; when connected,
                                // this branch does nothing.
                                if (_disconnected)
                                {
                                    _cacheFileManager.DeleteCacheFile();
                                }
                            }
                            else if (diskSpaceLimit.StorageMode == DiskSpaceLimit.DataStorageMode.PauseStorage)
                            {
                                // Buffers created from now on have offline caching off, while
                                // database inserts continue.
                                _offlineEnabled = false;
                            }
                        }
                        else
                        {
                            _offlineEnabled = true;
                        }
                    }, this);
                }
                return diskLimitManger;
            }
            catch (Exception ex)
            {
                _log?.Warn($"监控缓存数据占用磁盘的功能启动失败{Environment.NewLine}{ex}");
            }
            return null;
        }

        /// <summary>
        /// 校验
        /// </summary>
        /// <param name="firstFileName"></param>
        /// <returns></returns>
        bool CheckCacheState(out string firstFileName)
        {
            // Returns true when there is no pending file, or when the first pending file belongs
            // to a buffer still in memory: in flight, current, last sealed or queued. In that case
            // the queue can be submitted directly; false means that file must be recovered from
            // disk first. firstFileName is always set for the caller.
            firstFileName = _cacheFileManager.FirstFileName();
            // FirstFileName is called again inside the lambda for each queued buffer, and the
            // queue is enumerated without the lock.
            var stateCacheListContain = _caches?.Where(m => m.CacheFileInfo?.FullName == _cacheFileManager.FirstFileName()).FirstOrDefault();
            if ((String.IsNullOrEmpty(firstFileName) || (savingCache?.CacheFileInfo?.FullName == firstFileName || _cache?.CacheFileInfo?.FullName == firstFileName || oldCache?.CacheFileInfo?.FullName == firstFileName || stateCacheListContain != null)))
            {
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Static, so the buffer swap and AddCache wait on the same lock across every instance in
        /// the process.
        /// </summary>
        private static readonly object lockobj = new object();
    }
}
