/*
 * Serves historical-data requests for SCADA tags. Most queries pick a DBEngine from the module
 * prefix of the first object path, convert the time range to UTC and choose a retention policy
 * name. Depending on the query mode, they read the database, the in-memory store or both, merging
 * and paging the rows before wrapping them in a Response. Most queries catch their failures and
 * report them through Response.Error and a log line instead of throwing. The ByOffset variants do
 * the work, and the plain Query methods forward to them with offset 0. InsertPoint writes single
 * points through a per-module engine cache, and the private helpers read tag value types from the
 * host object map to decide whether QueryByInterval answers at all.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Attributes;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Script;
using ZALVIRIO.SCADA.Database;
using ZALVIRIO.SCADA.DataHelper;
using ZALVIRIO.SCADA.DataHelper.Entities;
using ZALVIRIO.SCADA.DataHelper.Enums;
using ZALVIRIO.SCADA.DataHelper.Utilities;
using ZALVIRIO.SCADA.DataHelper.Utilities.InfluxDB;
using ZALVIRIO.SCADA.HDA.Common;
using ZALVIRIO.SCADA.HDA.Manager;
using ZALVIRIO.SCADA.SuperSocket.Rpc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.HDA
{
    /// <summary>
    /// Each public method handles one request on its own. The only state kept between calls is the
    /// engine cache that InsertPoint fills.
    /// </summary>
    public class HDACommand : BaseObject, IBaseCommand
    {
        /// <summary>
        /// Supplies HDAManager for engine lookup by module name, and ModuleContext for the object
        /// map that the type checks read.
        /// </summary>
        private readonly HDAServer _server;
        /// <summary>
        /// Maps a module name to its engine and is filled only by InsertPoint. A name that resolved
        /// to null stays cached as null, so later inserts for that module return false without
        /// asking the manager again.
        /// </summary>
        private Dictionary<string, DBEngine> dispatchDBEngine = new Dictionary<string, DBEngine>();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="server"></param>
        public HDACommand(HDAServer server)
        {
            this.Name = "HDACommand";
            _server = server;
        }

        /// <summary>
        /// 返回查询数量
        /// </summary>
        /// <param name="objectPaths"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        [Script(VisibleLevel.Normal, "返回查询数量", "objectPaths:变量集合（List<string>）", "startTime：开始时间（DateTime）", "endTime：结束时间（DateTime）")]
        [API]
        public Response<object> Count(List<string> objectPaths, DateTime startTime, DateTime endTime)
        {
            // ToUniversalTime treats a Kind.Unspecified value as local time and leaves a Kind.Utc
            // value unchanged, so callers may pass either kind and the engine always receives UTC
            // bounds.
            startTime = startTime.ToUniversalTime();
            endTime = endTime.ToUniversalTime();
            Response<object> result = new Response<object>();
            try
            {
                // An empty list skips the query and returns a Response with Data and Error both
                // null. Otherwise every path is counted against the one engine chosen by the first
                // path's module prefix, e.g. "Line1.Pump.Speed" selects module "Line1".
                if (objectPaths.Count > 0)
                {
                    DBEngine dBEngine = DbEngineInit(objectPaths.FirstOrDefault());
                    if (dBEngine != null)
                    {
                        // Uses the strategy's RpName only when AutoEnabled is set and the name is
                        // non-empty; otherwise it passes the literal "autogen", the default
                        // retention policy name in InfluxDB.
                        string rpfileName = dBEngine.DatabaseStrategies.AutoEnabled && !string.IsNullOrEmpty(dBEngine.DatabaseStrategies.RpName) ? dBEngine.DatabaseStrategies.RpName : "autogen";
                        // .Result blocks this thread until the engine's task finishes. It rethrows
                        // a failure wrapped in an AggregateException, which the catch below
                        // handles.
                        var queryRt = dBEngine.Count(objectPaths, startTime, endTime, rpfileName).Result;
                        result.Data = queryRt;
                        // Only Count stamps the response, and it uses local DateTime.Now rather
                        // than UTC.
                        result.Timestamp = DateTime.Now;
                    }
                }
            }
            catch (Exception ex)
            {
                result.Error = new SuperSocket.Error(ex.Message);
                // Takes the message two levels down. With an AggregateException from .Result, that
                // is the cause of the task's failure exception, and it is null when either level
                // is missing.
                result.Error.InnerError = new SuperSocket.Error(ex.InnerException?.InnerException?.Message);
                Logger.Error($"QueryDbToString Error:{ex.Message},堆栈:{ex.StackTrace}");
            }

            return result;
        }

        /// <summary>
        /// 返回String的结果
        /// </summary>
        /// <param name="objectPaths">Path集合</param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="maxCount"></param>
        /// <param name="isDesc"></param>
        /// <returns></returns>
        [Script(VisibleLevel.Normal, "返回String的结果", "objectPaths:变量集合（List<string>）", "startTime：开始时间（DateTime）", "endTime：结束时间（DateTime）", "maxCount：最大返回数（int）", "isDesc：是否为倒序（bool），默认为false", "返回：结果集（Response<object>）")]
        [API]
        public Response<object> QueryToSTR(List<string> objectPaths, DateTime startTime, DateTime endTime, int maxCount, bool? isDesc = false)
        {
            // Offset 0 returns the first page, so this call is QueryToSTRByOffset without paging.
            return QueryToSTRByOffset(objectPaths, startTime, endTime, maxCount, 0, isDesc);
        }

        /// <summary>
        /// 返回String的结果
        /// </summary>
        /// <param name="objectPaths">Path集合</param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="maxCount"></param>
        /// <param name="offset"></param>
        /// <param name="isDesc"></param>
        /// <returns></returns>
        [Script(VisibleLevel.Normal, "返回String的结果", "objectPaths:变量集合（List<string>）", "startTime：开始时间（DateTime）", "endTime：结束时间（DateTime）", "maxCount：最大返回数（int）", "offset：分页（int）", "isDesc：是否为倒序（bool），默认为false", "返回：结果集（Response<object>）")]
        [API]
        public Response<object> QueryToSTRByOffset(List<string> objectPaths, DateTime startTime, DateTime endTime, int maxCount, int offset, bool? isDesc = false)
        {
            startTime = startTime.ToUniversalTime();
            endTime = endTime.ToUniversalTime();
            Response<object> result = new Response<object>();
            // A zero or negative maxCount becomes 1000, e.g. maxCount -1 requests up to 1000 rows.
            // Count has no such default because it takes no limit.
            if (maxCount <= 0)
            {
                maxCount = 1000;
            }
            try
            {
                if (objectPaths.Count > 0)
                {
                    DBEngine dBEngine = DbEngineInit(objectPaths.FirstOrDefault());
                    if (dBEngine != null)
                    {
                        string rpfileName = dBEngine.DatabaseStrategies.AutoEnabled && !string.IsNullOrEmpty(dBEngine.DatabaseStrategies.RpName) ? dBEngine.DatabaseStrategies.RpName : "autogen";
                        // String output comes straight from the database engine. This method has
                        // no memory or mixed mode, so offset reaches the database unchanged.
                        var queryRt = dBEngine.QueryDbToString(objectPaths, startTime, endTime, isDesc, maxCount, offset, rpfileName).Result;
                        result.Data = queryRt;
                    }
                }
            }
            catch (Exception ex)
            {
                result.Error = new SuperSocket.Error(ex.Message);
                result.Error.InnerError = new SuperSocket.Error(ex.InnerException?.InnerException?.Message);
                Logger.Error($"QueryDbToString Error:{ex.Message},堆栈:{ex.StackTrace}");
            }

            return result;
        }

        /// <summary>
        /// 返回Dt的结果
        /// </summary>
        /// <param name="objectPaths">Path集合</param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="maxCount"></param>
        /// <param name="isDesc"></param>
        /// <returns></returns>
        [Script(VisibleLevel.Normal, "返回Dt的结果", "objectPaths:变量集合（List<string>）", "startTime：开始时间（DateTime）", "endTime：结束时间（DateTime）", "maxCount：最大数量（int）", "isDesc：是否为倒序（bool），默认为false", "返回：结果集（Response<object>）")]
        [API]
        public Response<object> QueryToDT(List<string> objectPaths, DateTime startTime, DateTime endTime, int maxCount, bool? isDesc = false)
        {
            return QueryToDTByOffset(objectPaths, startTime, endTime, maxCount, 0, isDesc);
        }

        /// <summary>
        /// 返回Dt的结果
        /// </summary>
        /// <param name="objectPaths">Path集合</param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="maxCount"></param>
        /// <param name="isDesc"></param>
        /// <returns></returns>
        [Script(VisibleLevel.Normal, "返回Dt的结果", "objectPaths:变量集合（List<string>）", "startTime：开始时间（DateTime）", "endTime：结束时间（DateTime）", "maxCount：最大数量（int）", "offset：分页（int）", "isDesc：是否为倒序（bool），默认为false", "返回：结果集（Response<object>）")]
        [API]
        public Response<object> QueryToDTByOffset(List<string> objectPaths, DateTime startTime, DateTime endTime, int maxCount, int offset, bool? isDesc = false)
        {
            startTime = startTime.ToUniversalTime();
            endTime = endTime.ToUniversalTime();
            Response<object> result = new Response<object>();
            if (maxCount <= 0)
            {
                maxCount = 1000;
            }

            // Stays empty when the mode matches no case, so SeriesToDS still receives a list and
            // never null.
            List<Serie> DataSeries = new List<Serie>();

            try
            {
                if (objectPaths.Count > 0)
                {
                    DBEngine dBEngine = DbEngineInit(objectPaths.FirstOrDefault());

                    if (dBEngine != null)
                    {
                        string rpfileName = dBEngine.DatabaseStrategies.AutoEnabled && !string.IsNullOrEmpty(dBEngine.DatabaseStrategies.RpName) ? dBEngine.DatabaseStrategies.RpName : "autogen";
                        // The mode is chosen from the UTC range and the strategy's CacheTime, and
                        // each case below reads a different source or combination of sources.
                        switch (DataHelper.Utilities.GetDataMode.GetQueryDataMode(startTime, endTime, dBEngine.DatabaseStrategies.CacheTime))
                        {
                            case QueryDataMode.Data_Mix:

                                var query_data = dBEngine.QueryDbToSerie(objectPaths, startTime, endTime, isDesc, maxCount + offset, 0, rpfileName);
                                // The second source here is GetCacheAndMemory, whereas
                                // QueryToSERByOffset mixes the database with QueryMemory.
                                var query_datacache = dBEngine.GetCacheAndMemory(objectPaths, startTime, endTime, isDesc, maxCount + offset);
                                // Both reads run concurrently, and this call waits for both. A
                                // failure in either surfaces as an AggregateException that the
                                // catch below handles.
                                Task.WaitAll(query_data, query_datacache);
                                // Both parts are read from their first row, the merge orders the
                                // combined rows and cuts them to offset + maxCount, and the offset
                                // is skipped on the merged rows, so a page follows the one before.
                                DataSeries = SerieHelper.ToUtcSeries(SerieHelper.MergeSeries(query_data.Result, query_datacache.Result, isDesc, maxCount + offset));
                                DataSeries.ForEach(s => s.Values = s.Values.Skip(offset).ToArray());
                                break;

                            case QueryDataMode.Data_Database:
                                // Database-only mode passes offset to the engine itself, so the
                                // page is cut inside the query rather than after it.
                                DataSeries = SerieHelper.ToUtcSeries(dBEngine.QueryDbToSerie(objectPaths, startTime, endTime, isDesc, maxCount, offset, rpfileName).Result);
                                break;

                            case QueryDataMode.Data_Mem:
                                DataSeries = SerieHelper.ToUtcSeries(dBEngine.QueryMemory(objectPaths, startTime, endTime, isDesc, maxCount).Result);
                                break;

                            default:
                                break;
                        }

                        // SeriesToDS turns the series list into the response data, with maxCount
                        // passed along to it.
                        result.Data = QueryHelper.SeriesToDS(DataSeries, maxCount);
                    }
                }
            }
            catch (Exception ex)
            {
                result.Error = new SuperSocket.Error(ex.Message);
                result.Error.InnerError = new SuperSocket.Error(ex.InnerException?.InnerException?.Message);
                Logger.Error($"QueryDataTable Error:{ex.Message},堆栈:{ex.StackTrace}");
            }

            return result;
        }

        /// <summary>
        /// 返回Serie的结果
        /// </summary>
        /// <param name="objectPaths">Path集合</param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="maxCount"></param>
        /// <param name="isDesc"></param>
        /// <returns></returns>
        [Script(VisibleLevel.Normal, "返回Serie的结果", "objectPaths:变量集合（List<string>）", "startTime：开始时间（DateTime）", "endTime：结束时间（DateTime）", "maxCount：最大返回数（int）", "isDesc：是否为倒序（bool），默认为false", "返回：结果集（Response<object>）")]
        [API]
        public Response<object> QueryToSER(List<string> objectPaths, DateTime startTime, DateTime endTime, int maxCount, bool? isDesc = false)
        {
            return QueryToSERByOffset(objectPaths, startTime, endTime, maxCount, 0, isDesc);
        }

        /// <summary>
        /// 返回Serie的结果
        /// </summary>
        /// <param name="objectPaths">Path集合</param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="maxCount"></param>
        /// <param name="offset"></param>
        /// <param name="isDesc"></param>
        /// <returns></returns>
        [Script(VisibleLevel.Normal, "返回Serie的结果", "objectPaths:变量集合（List<string>）", "startTime：开始时间（DateTime）", "endTime：结束时间（DateTime）", "maxCount：最大返回数（int）", "offset：分页（int）", "isDesc：是否为倒序（bool），默认为false", "返回：结果集（Response<object>）")]
        [API]
        public Response<object> QueryToSERByOffset(List<string> objectPaths, DateTime startTime, DateTime endTime, int maxCount, int offset, bool? isDesc = false)
        {
            // Here the clamping happens before the UTC conversion, unlike in the other queries;
            // the two steps are independent, so the order does not change the result.
            if (maxCount <= 0)
            {
                maxCount = 1000;
            }
            startTime = startTime.ToUniversalTime();
            endTime = endTime.ToUniversalTime();
            Response<object> result = new Response<object>();
            List<Serie> DataSeries = new List<Serie>();
            try
            {
                if (objectPaths.Count > 0)
                {
                    DBEngine dBEngine = DbEngineInit(objectPaths.FirstOrDefault());
                    if (dBEngine != null)
                    {
                        string rpfileName = dBEngine.DatabaseStrategies.AutoEnabled && !string.IsNullOrEmpty(dBEngine.DatabaseStrategies.RpName) ? dBEngine.DatabaseStrategies.RpName : "autogen";

                        switch (DataHelper.Utilities.GetDataMode.GetQueryDataMode(startTime, endTime, dBEngine.DatabaseStrategies.CacheTime))
                        {
                            case QueryDataMode.Data_Mix:

                                // A worked page: with maxCount 50 and offset 100, each source is
                                // asked for 150 rows from its first match. MergeSeries orders and
                                // trims the union to 150, and skipping 100 leaves up to 50.
                                // Pushing the offset into each source instead would skip rows out
                                // of the merged order.
                                var query_data = dBEngine.QueryDbToSerie(objectPaths, startTime, endTime, isDesc, maxCount + offset, 0, rpfileName);
                                var query_datacache = dBEngine.QueryMemory(objectPaths, startTime, endTime, isDesc, maxCount + offset);
                                Task.WaitAll(query_data, query_datacache);
                                DataSeries = SerieHelper.ToUtcSeries(SerieHelper.MergeSeries(query_data.Result, query_datacache.Result, isDesc, maxCount + offset));
                                // Skip runs per series, so in that example a series with 100 or
                                // fewer merged rows comes back with an empty Values array.
                                DataSeries.ForEach(s => s.Values = s.Values.Skip(offset).ToArray());
                                break;

                            case QueryDataMode.Data_Database:
                                var query_datadb = dBEngine.QueryDbToSerie(objectPaths, startTime, endTime, isDesc, maxCount, offset, rpfileName);
                                DataSeries = SerieHelper.ToUtcSeries(query_datadb.Result);
                                break;

                            case QueryDataMode.Data_Mem:
                                DataSeries = SerieHelper.ToUtcSeries(dBEngine.QueryMemory(objectPaths, startTime, endTime, isDesc, maxCount).Result);
                                break;

                            default:
                                break;
                        }

                        // Series are returned as they are, so the caller gets the list of Serie
                        // objects rather than the table form that QueryToDTByOffset builds.
                        result.Data = DataSeries;
                    }
                }
            }
            catch (Exception ex)
            {
                result.Error = new SuperSocket.Error(ex.Message);
                result.Error.InnerError = new SuperSocket.Error(ex.InnerException?.InnerException?.Message);
                Logger.Error($"QueryToSER Error:{ex.Message},堆栈:{ex.StackTrace}");
            }

            return result;
        }

        /// <summary>
        /// 区分类型的查询
        /// </summary>
        /// <param name="recordType"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="maxCount"></param>
        /// <param name="offset"></param>
        /// <param name="isDesc"></param>
        /// <returns></returns>
        [API]
        public object QueryByType(string recordType, DateTime startTime, DateTime endTime, int maxCount, int offset, bool? isDesc = false)
        {
            if (maxCount <= 0)
            {
                maxCount = 1000;
            }
            startTime = startTime.ToUniversalTime();
            endTime = endTime.ToUniversalTime();

            List<Serie> DataSeries = new List<Serie>();
            List<string> objectPaths = new List<string>();
            try
            {
                // Enum.Parse matches names case-sensitively and throws ArgumentException for a
                // name not in RecordType, which lands in the catch below.
                RecordType enumType = (RecordType)Enum.Parse(typeof(RecordType), recordType);
                // The record type text itself serves as the module name for the engine lookup,
                // instead of a path prefix.
                DBEngine dBEngine = GetDBEngine(recordType);
                if (dBEngine != null)
                {
                    string rpfileName = dBEngine.DatabaseStrategies.AutoEnabled && !string.IsNullOrEmpty(dBEngine.DatabaseStrategies.RpName) ? dBEngine.DatabaseStrategies.RpName : "autogen";

                    switch (DataHelper.Utilities.GetDataMode.GetQueryDataMode(startTime, endTime, dBEngine.DatabaseStrategies.CacheTime))
                    {
                        case QueryDataMode.Data_Mix:

                            // The database read is addressed by the description text of the parsed
                            // RecordType rather than by object paths.
                            var query_data = dBEngine.QueryDbToSerie(enumType.ToDescription(), startTime, endTime, isDesc, maxCount, offset, rpfileName);
                            var query_datacache = dBEngine.QueryMemory(objectPaths, startTime, endTime, isDesc, maxCount);
                            Task.WaitAll(query_data, query_datacache);
                            DataSeries = SerieHelper.ToUtcSeries(SerieHelper.MergeSeries(query_data.Result, query_datacache.Result, isDesc, maxCount));
                            break;

                        case QueryDataMode.Data_Database:
                            var query_datadb = dBEngine.QueryDbToSerie(enumType.ToDescription(), startTime, endTime, isDesc, maxCount, offset, rpfileName);
                            DataSeries = SerieHelper.ToUtcSeries(query_datadb.Result);
                            break;

                        case QueryDataMode.Data_Mem:
                            DataSeries = SerieHelper.ToUtcSeries(dBEngine.QueryMemory(objectPaths, startTime, endTime, isDesc, maxCount).Result);
                            break;

                        default:
                            break;
                    }

                    // Returns the bare series list, not a Response. When no engine is found, the
                    // empty list at the end is returned instead.
                    return DataSeries;
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"QueryByType Error:{ex.Message},堆栈:{ex.StackTrace}");
                // The exception object itself is returned, so callers of this object-typed API
                // must test the result for Exception rather than look for an Error field.
                return ex;
            }
            return DataSeries;
        }

        /// <summary>
        /// 查询实时缓存
        /// </summary>
        /// <param name="objectPaths"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="maxCount"></param>
        /// <param name="isDesc"></param>
        /// <returns></returns>
        public Response<object> QueryMemory(List<string> objectPaths, DateTime startTime, DateTime endTime, int maxCount, bool? isDesc = false)
        {
            startTime = startTime.ToUniversalTime();
            endTime = endTime.ToUniversalTime();
            if (maxCount <= 0)
            {
                maxCount = 1000;
            }
            Response<object> result = new Response<object>();
            try
            {
                if (objectPaths.Count > 0)
                {
                    DBEngine dBEngine = DbEngineInit(objectPaths.FirstOrDefault());

                    if (dBEngine != null)
                    {
                        // Reads only the in-memory store, with no retention policy and no mode
                        // check, whatever the age of the range.
                        var query_mem = dBEngine.QueryMemory(objectPaths, startTime, endTime, isDesc, maxCount);
                        result.Data = SerieHelper.ToUtcSeries(query_mem.Result);
                    }
                }
            }
            catch (Exception ex)
            {
                result.Error = new SuperSocket.Error(ex.Message);
                result.Error.InnerError = new SuperSocket.Error(ex.InnerException?.InnerException?.Message);
                Logger.Error($"QueryToSER Error:{ex.Message},堆栈:{ex.StackTrace}");
            }

            return result;
        }

        /// <summary>
        /// Reads only through the engine's QueryCachefile, with the same UTC conversion, maxCount
        /// default and error wrapping as QueryMemory.
        /// </summary>
        public Response<object> QueryCachefile(List<string> objectPaths, DateTime startTime, DateTime endTime, int maxCount, bool? isDesc = false)
        {
            startTime = startTime.ToUniversalTime();
            endTime = endTime.ToUniversalTime();
            if (maxCount <= 0)
            {
                maxCount = 1000;
            }
            Response<object> result = new Response<object>();
            try
            {
                if (objectPaths.Count > 0)
                {
                    DBEngine dBEngine = DbEngineInit(objectPaths.FirstOrDefault());

                    if (dBEngine != null)
                    {
                        var query_cache = dBEngine.QueryCachefile(objectPaths, startTime, endTime, isDesc, maxCount);
                        result.Data = SerieHelper.ToUtcSeries(query_cache.Result);
                    }
                }
            }
            catch (Exception ex)
            {
                result.Error = new SuperSocket.Error(ex.Message);
                result.Error.InnerError = new SuperSocket.Error(ex.InnerException?.InnerException?.Message);
                Logger.Error($"QueryCachefile Error:{ex.Message},堆栈:{ex.StackTrace}");
            }

            return result;
        }

        /// <summary>
        /// 间隔查询
        /// </summary>
        /// <param name="objectPaths"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="aggregate"></param>
        /// <param name="invertal"></param>
        /// <param name="timeUnit"></param>
        /// <param name="maxCount"></param>
        /// <param name="isDesc"></param>
        /// <returns></returns>
        [Script(VisibleLevel.Normal, "间隔查询", "objectPaths:变量集合（List<string>）", "startTime：开始时间（DateTime）", "endTime：结束时间（DateTime）", "aggregate：聚合参数（uint）", "invertal：间隔（uint）", "timeUnit：时间精度（uint）", "maxCount：最大返回数（int）", "isDesc：是否为倒序（bool），默认为false", "返回：结果集（Response<object>）")]
        [API]
        public Response<object> QueryByInterval(List<string> objectPaths, DateTime startTime, DateTime endTime, uint aggregate, uint invertal, uint timeUnit, int maxCount, bool? isDesc = false)
        {
            startTime = startTime.ToUniversalTime();
            endTime = endTime.ToUniversalTime();
            Response<object> result = new Response<object>();
            try
            {
                // With an empty list this is null and DbEngineInit's Split throws, so the catch
                // fills Error instead of returning empty Data.
                var str = objectPaths.FirstOrDefault();
                var database = DbEngineInit(str);

                if (database != null)
                {
                    string rpfileName = database.DatabaseStrategies.AutoEnabled && !string.IsNullOrEmpty(database.DatabaseStrategies.RpName) ? database.DatabaseStrategies.RpName : "autogen";

                    // When any path resolves to a Boolean or String tag and CheckNumeric accepts
                    // the aggregate, the response comes back with Data and Error both null and
                    // nothing is queried. This check runs only after an engine was found.
                    if (CheckObject(objectPaths) && AggregateHelper.CheckNumeric(aggregate))
                    {
                        return result;
                    }
                    // aggregate, invertal and timeUnit pass through as raw uint codes. maxCount
                    // gets no default here, so 0 or a negative value reaches the engine as given.
                    var query = database.QueryInterval(objectPaths, startTime, endTime, aggregate, invertal, timeUnit, isDesc, maxCount, rpfileName);
                    List<Serie> datas = SerieHelper.AggregateProcess(query.Result);
                    result.Data = SerieHelper.ToUtcSeries(datas);
                }
            }
            catch (Exception ex)
            {
                result.Error = new SuperSocket.Error(ex.Message);
                // Only one level down here, so with an AggregateException from .Result this is the
                // failure message of the task itself.
                result.Error.InnerError = new SuperSocket.Error(ex.InnerException?.Message);
                Logger.Error($"QueryCachefile Error:{ex.Message},堆栈:{ex.StackTrace}");
            }

            return result;
        }

        /// <summary>
        /// Reads StateRecord rows directly through DBClient as DeviceStateData, with no retention
        /// policy, no query mode and no merge with memory.
        /// </summary>
        public Response<object> QueryState(List<string> objectPaths, DateTime startTime, DateTime endTime, int maxCount, bool? isDesc = false)
        {
            startTime = startTime.ToUniversalTime();
            endTime = endTime.ToUniversalTime();
            Response<object> result = new Response<object>();
            try
            {
                var str = objectPaths.FirstOrDefault();
                var database = DbEngineInit(str);
                if (database != null)
                {
                    // The paths pick only the engine. The query reads StateRecord rows within the
                    // time range, limited to maxCount when it is positive.
                    var resultmodel = database.DBClient.Query<DeviceStateData>($"SELECT * FROM \"StateRecord\" WHERE time >= '{startTime:o}' AND time <= '{endTime:o}'{(isDesc == true ? " ORDER BY time DESC" : "")}{(maxCount > 0 ? $" LIMIT {maxCount}" : "")}");
                    result.Data = resultmodel;
                }
            }
            catch (Exception)
            {
            }

            // Any failure, including an empty path list, returns this Response with Data and Error
            // both null and writes no log entry.
            return result;
        }

        /// <summary>
        /// Resolves the engine for a module name once and caches it in dispatchDBEngine. It returns
        /// false when no engine exists for the module; otherwise it returns what the engine's
        /// InsertPoint reports.
        /// </summary>
        public bool InsertPoint(string moduleName, Point point)
        {
            DBEngine dBEngine;
            if (dispatchDBEngine.TryGetValue(moduleName, out dBEngine))
            {
                return dBEngine != null ? dBEngine.InsertPoint(point) : false;
            }
            else
            {
                dBEngine = _server.HDAManager.GetDBEngineByModuleName(moduleName);
                // Add is reached only after TryGetValue missed, so on this path the key is not yet
                // present.
                dispatchDBEngine.Add(moduleName, dBEngine);
                return dBEngine != null ? dBEngine.InsertPoint(point) : false;
            }
        }

        /// <summary>
        /// Takes the text before the first dot as the module name, e.g. "Line1.Pump.Speed" gives
        /// "Line1", and a path with no dot uses the whole string. A leading dot gives an empty name
        /// and returns null, and a null argument throws NullReferenceException from Split.
        /// </summary>
        public DBEngine DbEngineInit(string tagFullName)
        {
            var arr = tagFullName.Split('.');
            string moduleName = arr.FirstOrDefault();
            if (!string.IsNullOrEmpty(moduleName))
            {
                return _server.HDAManager.GetDBEngineByModuleName(moduleName);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Does the same manager lookup as DbEngineInit, but takes the module name directly. A null
        /// or empty name returns null without asking the manager.
        /// </summary>
        public DBEngine GetDBEngine(string modleName)
        {
            if (!string.IsNullOrEmpty(modleName))
            {
                return _server.HDAManager.GetDBEngineByModuleName(modleName);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取对象存储表的后缀
        /// </summary>
        /// <param name="objPath"></param>
        /// <returns></returns>
        private TableType GetObjectTableSuffix(string objPath)
        {
            if (objPath == null)
                return TableType.None;
            // Objects come from the host's object map, keyed by full path. An unknown path or a
            // null entry gives TableType.None.
            if (_server.ModuleContext.Host.Objects.TryGetValue(objPath, out var obj) && obj != null)
            {
                IBaseObject tag = obj;
                // For full names that start with "Alarm." in any letter case, the alarm's Tag
                // property is inspected instead. If that property is not an IBaseObject, the
                // as-cast gives null and the ITag test below fails.
                if (obj.FullName.StartsWith("Alarm.", StringComparison.OrdinalIgnoreCase))
                    tag = obj.GetPropertyValue("Tag") as IBaseObject;
                if (tag is ITag)
                {
                    // ValueType must hold a System.Type; anything else, or null, falls through to
                    // None.
                    var valueType = tag.GetPropertyValue("ValueType") as Type;
                    if (valueType != null)
                        return TableNameHelper.GetTableType(valueType);
                }
            }
            return TableType.None;
        }

        /// <summary>
        /// 检查对象的类型,出现字符串返回true
        /// </summary>
        /// <param name="objPaths"></param>
        /// <returns></returns>
        private bool CheckObject(List<string> objPaths)
        {
            // Stops at the first path whose table type has the Boolean or String flag set. An
            // empty list returns false.
            foreach (var path in objPaths)
            {
                var suffix = GetObjectTableSuffix(path);
                if (suffix.HasFlag(TableType.Boolean) || suffix.HasFlag(TableType.String))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 获取对象对应的表名(不含后缀)
        /// </summary>
        /// <param name="objPath"></param>
        /// <returns></returns>
        private string GetObjectTableName(string objPath)
        {
            // Returns null for a null or empty path, for an unknown object, and for an object that
            // is neither an alarm nor an ITag.
            string tableName = null;
            if (string.IsNullOrEmpty(objPath))
                return tableName;
            if (_server.ModuleContext.Host.Objects.TryGetValue(objPath, out var obj) && obj != null)
            {
                IBaseObject tag = obj;
                if (obj.FullName.StartsWith("Alarm.", StringComparison.OrdinalIgnoreCase))
                {
                    tableName = "Alarm";
                }
                // The test is on the object itself, so an alarm object that is also an ITag ends
                // up with "TagRecord", because the later assignment wins.
                if (tag is ITag)
                {
                    tableName = "TagRecord";
                }
            }
            return tableName;
        }
    }
}
