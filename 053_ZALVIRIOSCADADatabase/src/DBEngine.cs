/*
 * Sits between callers and a database client, sending each write either to a CacheManager or
 * straight to the IDBClient. Reads go to the client when it implements IInfluxDBAccess, or to the
 * cache's memory and file stores. A CacheManager is built as soon as DBClient, DatabaseStrategies
 * and a non-empty CacheFilePath are all set, by whichever of those setters (or Measurements)
 * completes the set. Each of these setters also runs CreateDb. OfflineEnabled, UnStored and the
 * notifier are captured at that moment, so OfflineEnabled should be set before the last
 * prerequisite.
 */
using ZALVIRIO.SCADA.Database.DataCache;
using ZALVIRIO.SCADA.Database.DataCache.Interface;
using ZALVIRIO.SCADA.Database.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.DataHelper.Entities;
using ZALVIRIO.SCADA.DataHelper.Utilities.InfluxDB;
using ZALVIRIO.SCADA.DataHelper.Utilities;

namespace ZALVIRIO.SCADA.Database
{
    public class DBEngine : IDBEngine, IDisposable
    {
        /// <summary>
        /// Stays null until DBClient, DatabaseStrategies and CacheFilePath are all present; while
        /// it is null, writes go directly to DBClient.
        /// </summary>
        private CacheManager _cacheManager;
        private IDbLog _log { get; set; }
        private IDBClient _DBClient;
        /// <summary>
        /// When true, InsertRange, InsertPoint and InsertWithSettings return false without writing
        /// anything; Insert does not check it.
        /// </summary>
        private bool _unStored = false;

        /// <summary>
        /// 数据库连接策略
        /// </summary>
        private DatabaseStrategies _DatabaseStrategies;
        private IAsyncNotify _notifier;
        private string _cacheFilePath;
        private static bool _isStop;
        private List<QueryRuleConfig> _queryRules;
        private List<RetentionPolicyConfig> _retentionPolicyConfigs;

        /// <summary>
        /// 是否离线缓存
        /// </summary>
        private bool _offlineEnabled;

        public event EventHandler Connected;
        public event EventHandler DisConnected;
        public List<string> ModuleNames { get; set; }
        public int Index { get; set; }
        /// <summary>
        /// 是否连接
        /// </summary>
        private bool isConnected;

        /// <summary>
        /// 数据库是否可连接
        /// </summary>
        public bool IsConnected
        {
            get => isConnected;
        }

        /// <summary>
        /// 启用缓存
        /// </summary>
        public bool CacheEnabled { get; set; }

        /// <summary>
        /// The cache manager is only told when the value really changes; a cache manager created
        /// later takes the value when it is created.
        /// </summary>
        public bool UnStored
        {
            get => _unStored;
            set
            {
                if (_unStored != value)
                {
                    _unStored = value;
                    // The existing cache manager is only told on an actual change, which is why
                    // CreateCacheManager pushes the current value into each new manager itself.
                    _cacheManager?.SotreSwitch(_unStored);
                }

            }
        }

        /// <summary>
        /// 是否离线缓存
        /// </summary>
        public bool OfflineEnabled { get => _offlineEnabled; set => _offlineEnabled = value; }

        /// <summary>
        /// 数据库对象连接
        /// </summary>
        public IDBClient DBClient
        {
            get => _DBClient;
            set
            {
                // Builds the cache manager from the incoming value before the field is assigned,
                // since the field still holds the previous client here.
                if (value != null && _DatabaseStrategies != null && !string.IsNullOrEmpty(_cacheFilePath))
                {
                    CreateCacheManager(value, DatabaseStrategies, _cacheFilePath, _log, _offlineEnabled, _notifier, Measurements);
                }
                this._DBClient = value;
                // Runs on every assignment. A null client makes CreateDatabaseIfNotExist return
                // false, so no expiry check follows.
                CreateDb(_DBClient, _log);

            }
        }
        public List<string> _Measurements;
        /// <summary>
        /// 数据库表
        /// </summary>
        public List<string> Measurements
        {
            get => _Measurements;
            set
            {
                // Unlike the other setters, a null list does not rebuild the cache manager, though
                // CreateDb still runs.
                if (value != null && DBClient != null && _DatabaseStrategies != null && !string.IsNullOrEmpty(_cacheFilePath))
                {
                    CreateCacheManager(DBClient, DatabaseStrategies, _cacheFilePath, _log, _offlineEnabled, _notifier, value);
                }
                this._Measurements = value;
                CreateDb(_DBClient, _log);

            }
        }
        /// <summary>
        /// 数据连接策略
        /// </summary>
        public DatabaseStrategies DatabaseStrategies
        {
            get => _DatabaseStrategies;
            set
            {
                //在缓存事先之后，再设置 数据库连接策略
                if (value != null && DBClient != null && !string.IsNullOrEmpty(_cacheFilePath))
                {
                    CreateCacheManager(DBClient, value, _cacheFilePath, _log, _offlineEnabled, _notifier, Measurements);
                }
                this._DatabaseStrategies = value;
                CreateDb(_DBClient, _log);

            }
        }

        /// <summary>
        /// 缓存仓库 数据缓存本地路径
        /// </summary>
        public string CacheFilePath
        {
            get => _cacheFilePath;
            set
            {
                // Assigned before the check because the check reads the field rather than the
                // incoming value.
                this._cacheFilePath = value;
                if (DBClient != null && _DatabaseStrategies != null && !string.IsNullOrEmpty(_cacheFilePath))
                {
                    CreateCacheManager(DBClient, DatabaseStrategies, _cacheFilePath, _log, _offlineEnabled, _notifier, Measurements);
                }
                CreateDb(_DBClient, _log);


            }
        }
        /// <summary>
        /// Adjusts retention expiry only when database creation and the connection test both
        /// succeed. It uses the current DatabaseStrategies property, not a parameter.
        /// </summary>
        private void CreateDb(IDBClient _DBClient, IDbLog _log)
        {
            if (CreateDatabaseIfNotExist(_DBClient, _log))
            {
                CheckAndChangeExpirationTime(this.DatabaseStrategies, _DBClient, _log);
            }
        }
        /// <summary>
        /// Replaces the field with a new manager and copies the current UnStored state into it. Its
        /// Connected and DisConnected events are relayed to this engine's events through
        /// CacheConnect and CacheDisConnect.
        /// </summary>
        private void CreateCacheManager(IDBClient _DBClient, DatabaseStrategies _DatabaseStrategies, string _cacheFilePath, IDbLog _log, bool _offlineEnabled, IAsyncNotify _notifier = null, List<string> Measurements = null)
        {
            this._cacheManager = new CacheManager(_DBClient, _DatabaseStrategies, _cacheFilePath, _log, _offlineEnabled, _notifier, Measurements);
            this._cacheManager.SotreSwitch(_unStored);
            this._cacheManager.Connected += CacheConnect;
            this._cacheManager.DisConnected += CacheDisConnect;


        }

        /// <summary>
        /// With caching, true means the object was queued, not stored. There is no try/catch, so
        /// exceptions from the cache or client reach the caller, unlike the other insert methods,
        /// which return false.
        /// </summary>
        public bool Insert<T>(T insertObj, string tableName = null)
        {
            if (_cacheManager != null && CacheEnabled)
            {
                _cacheManager.AddCache(insertObj, tableName);
                return true;
            }
            else
            {
                return DBClient.InsertRange(new T[] { insertObj }, tableName);
            }
        }

        public bool InsertRange<T>(T[] insertObjs, string tableName = null)
        {
            try
            {

                if (!_unStored)
                {
                    if (_cacheManager != null && CacheEnabled)
                    {
                        // Each element is queued separately, and true is returned once all are
                        // queued.
                        foreach (var item in insertObjs)
                        {
                            _cacheManager.AddCache(item, tableName);
                        }
                        return true;
                    }
                    else
                    {
                        return DBClient.InsertRange(insertObjs, tableName);
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool InsertPoint(Point point)
        {
            if (_unStored) return false;
            try
            {
                if (_cacheManager != null && CacheEnabled)
                {
                    _cacheManager.AddCache(point);
                    return true;
                }
                else
                {
                    // The retention policy defaults to "autogen". RpName replaces it only when
                    // strategies exist and AutoEnabled is true; for example, AutoEnabled true with
                    // RpName "rp15" writes to "rp15".
                    string rpName = "autogen";
                    if (_DatabaseStrategies != null && _DatabaseStrategies.AutoEnabled)
                    {
                        rpName = _DatabaseStrategies.RpName;
                    }
                    return DBClient.InsertPoints(new Point[] { point }, rpName);
                }
            }
            catch (Exception e)
            {

                return false;
            }

        }


        public bool InsertWithSettings<T>(T insertObj, string tableName = null)
        {
            if (_unStored) return false;
            try
            {
                if (_cacheManager != null && CacheEnabled)
                {
                    _cacheManager.AddCache(insertObj, tableName);
                    return true;
                }
                else
                {
                    string rpName = "autogen";
                    if (_DatabaseStrategies != null && _DatabaseStrategies.AutoEnabled)
                    {
                        rpName = _DatabaseStrategies.RpName;
                    }
                    return DBClient.InsertWithSettings(insertObj, tableName, rpName);
                }

            }
            catch (Exception)
            {

                return false;
            }

        }


        /// <summary>
        /// Caching is on by default, but writes still go straight to the client until a cache
        /// manager exists.
        /// </summary>
        public DBEngine(IDbLog log = null, IAsyncNotify notifier = null)
        {
            this._log = log;
            this._notifier = notifier;
            this.CacheEnabled = true;
            _isStop = false;
        }

        /// <summary>
        /// Stops the cache first, then disposes the client. The client reference stays set
        /// afterwards.
        /// </summary>
        public void Stop()
        {
            _cacheManager?.Stop();
            DBClient?.Dispose();

            _isStop = true;
        }

        /// <summary>
        /// 检查过期时间
        /// </summary>
        /// <param name="_databaseStrategies"></param>
        /// <param name="_dBClient"></param>
        /// <param name="_log"></param>
        public static void CheckAndChangeExpirationTime(DatabaseStrategies _databaseStrategies, IDBClient _dBClient, IDbLog _log)
        {
            if (_databaseStrategies == null) return;
            if (_dBClient == null) return;
            // Retention expiry can only be changed on clients that implement IInfluxDBAccess;
            // other clients are left untouched.
            if (!(_dBClient is IInfluxDBAccess dBClient)) return;//不是influxDb 则返回
            // ExpirationTime is in days and is multiplied by 24 to get hours. The bound
            // int.MaxValue/24 = 89478485 keeps that product within int (89478485 × 24 =
            // 2147483640). For example, 15 days becomes 360 hours.
            if (_databaseStrategies.ExpirationTime < 0 || _databaseStrategies.ExpirationTime > int.MaxValue/24)
            {
                _log?.Info($"数据库配置里的过期时间小于0或者由天数转为小时后比整形的最大值还大。配置值：{_databaseStrategies.ExpirationTime}");
                return;
            }
            try
            {
                dBClient.CheckElapsedHours(_databaseStrategies.ExpirationTime*24, _databaseStrategies.RpName);
            }
            catch (Exception e)
            {
                // Failures are only logged, so a missing database or policy does not stop the
                // setter that triggered this.
                _log?.Warn($"修改数据库过期时间出现异常，数据库可能还未创建。详情：{e.Message + " 堆栈：" + e.StackTrace}");

            }
        }
        /// <summary>
        /// 创建数据库
        /// </summary>
        /// <param name="_dBClient"></param>
        public static bool CreateDatabaseIfNotExist(IDBClient _dBClient, IDbLog _log)
        {
            if (_dBClient == null) return false;
            // Only warns; creation is still attempted with the null name.
            if (_dBClient.Configuration.DatabaseName == null && _log != null) _log.Warn("创建数据库失败，配置缺少数据库名称。");
           
            try
            {
                // Returns true only when the client reports creation success and TestConnect then
                // passes. A false creation result falls through to return false without a log
                // entry.
                if (_dBClient.CreateDatabaseIfNotExist(_dBClient.Configuration.DatabaseName))
                {
                    if (_dBClient.TestConnect(out string errorReson))
                    {
                        return true;
                    }
                    else
                    {
                        if (_log != null) _log.Warn($"数据库连接测试失败{errorReson}。");
                        return false;
                    }

                }
            }
            catch (Exception e)
            {

                if (_log != null) _log.Warn("创建数据库失败。详情：" + e.Message + " 堆栈：" + e.StackTrace);
            }
            return false;
        }

        #region EventHandler

        private void CacheConnect(object sender, EventArgs e)
        {
            Connected?.Invoke(sender, e);
        }

        private void CacheDisConnect(object sender, EventArgs e)
        {
            DisConnected?.Invoke(sender, e);
        }

        #endregion

        /// <summary>
        /// Returns false when the client does not implement IInfluxDBAccess. Exceptions are logged
        /// and also give false.
        /// </summary>
        public bool CreateRetentionPolicy(RetentionPolicyConfig retentionPolicyConfigs)
        {
            try
            {
                if (!(this._DBClient is IInfluxDBAccess dBClient))
                {
                    return false;
                }
                return dBClient.CreateOrUpdateRetentionPolicy(retentionPolicyConfigs);
            }
            catch (Exception e)
            {
                _log?.Warn("创建保留策略失败。详情：" + e.Message + " 堆栈：" + e.StackTrace);

                return false;
            }
        }
        /// <summary>
        /// The client's false result is logged together with the message it returned in Msg.
        /// </summary>
        public bool CreateQueryRule(QueryRuleConfig queryRules)
        {
            bool result = false;
            string Msg = string.Empty;
            try
            {
                if (!(this._DBClient is IInfluxDBAccess dBClient))
                {
                    return false;
                }
                result = dBClient.CreateOrUpdateQueryRule(queryRules,out Msg);
                if (!result) _log.Warn($"创建存储规则失败。原因：{Msg}");
                
            }
            catch (Exception e)
            {
                _log?.Warn("创建存储规则失败。详情：" + e.Message + " 堆栈：" + e.StackTrace);
                result=false;
            }
            return result;

        }


        public void Dispose()
        {
            Stop();
        }
        /// <summary>
        /// Runs the in-memory cache query on a thread-pool task so it can run alongside the
        /// cache-file query.
        /// </summary>
        private Task<MearsurementDatas> QueryFromCacheManager(List<string> objPaths, DateTime startTime, DateTime endTime)
        {
            return Task<MearsurementDatas>.Factory.StartNew(() =>
            {
                return _cacheManager.QueryCache(objPaths, startTime, endTime);
            });
        }

        /// <summary>
        /// This and the other direct database queries return null instead of a task when the client
        /// does not implement IInfluxDBAccess.
        /// </summary>
        public Task<long> Count(List<string> objectPaths, DateTime startTime, DateTime endTime, string rpName= "autogen")
        {
           return (this._DBClient as IInfluxDBAccess)?.Count(objectPaths, startTime, endTime, rpName);
        }

        public Task<string> QueryDbToString(List<string> objectPaths, DateTime startTime, DateTime endTime, bool? isDesc = false, int maxCount = 10000, int offset = 0, string rpName = "autogen")
        {
            return (this._DBClient as IInfluxDBAccess)?.QueryToStringAsync(objectPaths, startTime, endTime, isDesc, maxCount, offset,rpName);

        }
        public Task<List<Serie>> QueryInterval(List<string> objectPaths, DateTime startTime, DateTime endTime, uint aggregate, uint interval, uint timeUnit, bool? isDesc, int maxCount = 10000, string rpName = "autogen")
        {
            return (this._DBClient as IInfluxDBAccess)?.QueryInterval(objectPaths, startTime, endTime, aggregate, interval, timeUnit, isDesc, maxCount, rpName);
        }

        /// <summary>
        /// Builds one Serie per cached measurement, with points ordered by timestamp: ascending
        /// unless isDesc converts to true. On any exception it logs and returns null rather than a
        /// partial list.
        /// </summary>
        public List<Serie> GetCache(MearsurementDatas sourceCache, bool? isDesc, DateTime startTime, DateTime endTime)
        {
            try
            {
                var result = new List<Serie>();
                var cacheBaseMeasurements = sourceCache.MearsureMents.Values.ToList();
                foreach (var item in sourceCache.MearsureMents.Values)
                {
                    var points = new List<Point>();
                    if (!UtilConvert.ObjToBool(isDesc))
                    {
                        points = item.GetPoints().OrderBy(t => t.Timestamp).ToList();
                    }
                    else points = item.GetPoints().OrderByDescending(t => t.Timestamp).ToList();

                    var serie = Formatter.PointsToSerie(points.ToArray());
                    result.Add(serie);
                }
                return result;
            }
            catch (Exception e)
            {
                _log?.Error("GetCache Error:" + e.Message + "," + e.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// Queries the cache file and the memory cache concurrently and waits for both. For
        /// ascending order the memory results are merged into the file results; for descending
        /// order the file results are merged into the memory results. Only the file query is
        /// limited by maxCount.
        /// </summary>
        public Task<List<Serie>> GetCacheAndMemory(List<string> objectPaths, DateTime startTime, DateTime endTime, bool? isDesc = false, int maxCount = 10000)
        {
            return Task<List<Serie>>.Factory.StartNew(() =>
            {
                var taskforNew = _cacheManager.QueryCachefile(objectPaths, startTime, endTime, isDesc, maxCount);

                var taskNew = QueryFromCacheManager(objectPaths, startTime, endTime);

                Task.WaitAll(taskNew, taskforNew);
                var mearNew = taskNew.Result;
                var mergeResult = taskforNew.Result;
                if (!UtilConvert.ObjToBool(isDesc))
                {
                    return MearsurementDatas.MearsurementToSerie(mergeResult.MergeMearsurement(mearNew), isDesc);
                }
                else
                {
                    return MearsurementDatas.MearsurementToSerie(mearNew.MergeMearsurement(mergeResult), isDesc);
                }
            });
        }

        public Task<List<Serie>> QueryDbToSerie(List<string> objectPaths, DateTime startTime, DateTime endTime, bool? isDesc = false, int maxCount = 10000, int offset = 0, string rpName = "autogen")
        {
            return (this._DBClient as IInfluxDBAccess)?.QueryToSerieAsync(objectPaths, startTime, endTime, isDesc, maxCount, offset, rpName);

        }
        public Task<List<Serie>> QueryDbToSerie(string type, DateTime startTime, DateTime endTime, bool? isDesc, int maxCount, int offset = 0, string rpName = "autogen")
        {
            return (this._DBClient as IInfluxDBAccess)?.QueryToSerieAsync(type, startTime, endTime, isDesc,  maxCount, offset,rpName);
        }
        /// <summary>
        /// The outer task blocks on the inner memory query's Result before converting it to series.
        /// </summary>
        public Task<List<Serie>> QueryMemory(List<string> objectPaths, DateTime startTime, DateTime endTime, bool? isDesc = false, int maxCount = 10000)
        {
            return Task.Factory.StartNew(() =>
            {
                var sourceCache = QueryFromCacheManager(objectPaths, startTime, endTime).Result;
                return GetCache(sourceCache, isDesc, startTime, endTime);

            });
        }
        /// <summary>
        /// On any exception the error is logged and an empty list is returned, not null.
        /// </summary>
        public Task<List<Serie>> QueryCachefile(List<string> objectPaths, DateTime startTime, DateTime endTime, bool? isDesc = false, int maxCount = 10000)
        {
            return Task<List<Serie>>.Factory.StartNew(() =>
            {
                var result = new List<Serie>();
                try
                {
                    result = MearsurementDatas.MearsurementToSerie(_cacheManager.QueryCachefile(objectPaths, startTime, endTime, isDesc, maxCount).Result, isDesc);
                    return result;
                }
                catch (Exception e)
                {
                    _log?.Error("GetCache Error:" + e.Message + "," + e.StackTrace);
                }
                return result;
            });
        }
    }
}
