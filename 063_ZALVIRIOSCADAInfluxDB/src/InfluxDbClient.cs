/*
 * Wraps an InfluxDB HTTP proxy to manage databases, retention policies, shards and continuous
 * queries, to write objects as points, and to build InfluxQL reads over tag and alarm history.
 * Most public methods build a request or an InfluxQL string and pass it to the one
 * InfluxDbClientProxy created in the constructor. They then reduce the response to a bool, a list
 * or a deserialized QueryResult. History reads span four measurements per record family, one per
 * value-type suffix, sent as one semicolon-separated batch whose results MultipleQueries flattens.
 * CheckElapsedHours reconciles a retention policy on the server and also stores ElapsedHours,
 * which InsertPoints later uses to drop points older than that window.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using ZALVIRIO.SCADA.Database;
using ZALVIRIO.SCADA.Database.ExpressionsToSql.Common;
using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.DataHelper;
using ZALVIRIO.SCADA.DataHelper.Entities;
using ZALVIRIO.SCADA.DataHelper.Mapping;
using ZALVIRIO.SCADA.DataHelper.Utilities;
using ZALVIRIO.SCADA.DataHelper.Utilities.InfluxDB;
using ZALVIRIO.SCADA.InfluxDB.Configuration;
using ZALVIRIO.SCADA.InfluxDB.Entities;
using ZALVIRIO.SCADA.DataHelper.Enums;
using ZALVIRIO.SCADA.InfluxDB.Interfaces;
using ZALVIRIO.SCADA.InfluxDB.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using DataBase = ZALVIRIO.SCADA.InfluxDB.Entities.Database;
using Measurement = ZALVIRIO.SCADA.InfluxDB.Entities.Measurement;
using Serie = ZALVIRIO.SCADA.DataHelper.Entities.Serie;
using WriteRequest = ZALVIRIO.SCADA.InfluxDB.Entities.WriteRequest;

namespace ZALVIRIO.SCADA.InfluxDB
{
    /// <summary>
    /// One instance owns one proxy for its whole lifetime, and Dispose releases it. The configured
    /// DatabaseName is the default target for writes, queries and retention-policy changes.
    /// </summary>
    public class InfluxDbClient : IInfluxDbClient
    {

        /// <summary>
        /// Single transport object shared by every call in this class; it is built once in the
        /// constructor with the error handlers from GetHandlers.
        /// </summary>
        private InfluxDbClientProxy _influxDbClientBase;
        private InfluxDbConnectionConfig _influxDbConfiguration;
        /// <summary>
        /// Suffixes appended to a measurement prefix, giving four measurements such as
        /// TagRecord_INT … TagRecord_FLOAT. The query builders loop i from 0 to 3 over exactly
        /// these four entries, so adding or removing one means changing those loops too.
        /// </summary>
        private readonly string[] influxdbDataType = new string[] { "_INT", "_BOOL", "_STR", "_FLOAT" };
        /// <summary>
        /// Measurement prefixes chosen by GetTagType: index 0 for paths whose first segment is io
        /// or tag, index 1 for every other path.
        /// </summary>
        private readonly string[] queryType = new string[] { "TagRecord", "Alarm" };
        public IConnectionConfig Configuration
        {
            get { return _influxDbConfiguration; }
        }

        public IConnectionConfig CurrentConnectionConfig { get; set; }

        public IDataCache DataCache { get; set; }
        /// <summary>
        /// Retention window in hours that InsertPoints applies. It is only written by
        /// CheckElapsedHours and stays 0 (no filtering) until that is called.
        /// </summary>
        public int ElapsedHours { get; private set; }

        private IEnumerable<ApiResponseErrorHandlingDelegate> _handlers;

        #region InfluxDbProxy

        public IDbLog Log { get; }

        #endregion

        #region constructor.

        /// <summary>
        /// The log may be null; most members call it with ?. so that a client without logging still
        /// works.
        /// </summary>
        public InfluxDbClient(InfluxDbConnectionConfig influxDbConfiguration, IDbLog log = null)
        {
            _influxDbConfiguration = influxDbConfiguration;
            Log = log;
            // GetHandlers must run before the proxy is built so the proxy receives the
            // error-handler list. It is the first use, so the list is created here.
            _influxDbClientBase = new InfluxDbClientProxy(_influxDbConfiguration, Log, GetHandlers());
        }

        public InfluxDbClientProxy GetProxy()
        {
            return _influxDbClientBase;
        }
        #endregion

        /// <summary>
        /// Builds the handler list lazily, the first time it is asked for, and caches it in
        /// _handlers so every later call returns the same one-element list with the default
        /// handler.
        /// </summary>
        internal IEnumerable<ApiResponseErrorHandlingDelegate> GetHandlers()
        {
            if (_handlers == null)
            {
                var handlerList = new List<ApiResponseErrorHandlingDelegate>();

                var doHandler = ApiResponseErrorHandleFactory.DefaultHandler;
                handlerList.Add(doHandler);

                _handlers = handlerList;
            }

            return _handlers;
        }

        #region User

        /// <summary>
        /// Reports both outcomes through errorReason. On a response it holds the status code and
        /// body joined by a newline, even on success. On an exception it holds the message, the
        /// exception is logged, and the result is false rather than a rethrow.
        /// </summary>
        public bool AuthenticateUser(string userName, string password, out string errorReason)
        {
            InfluxDbApiResponse response = null;
            try
            {
                response = _influxDbClientBase.AuthenticateUser(new User { Name = userName, Password = password });
                errorReason = string.Join(Environment.NewLine, response.StatusCode, response.Body);
                return response.Success;
            }
            catch (Exception ex)
            {
                errorReason = ex.Message;
                Log?.Error($"AuthenticateUser Error:{ex}");
                return false;
            }
        }




        #endregion
        #region database

        public List<string> ShowMeasurements(string dbName)
        {
            // An empty or null name yields an empty list without contacting the server.
            if (string.IsNullOrEmpty(dbName))
            {
                return new List<string>();
            }
            // The request goes to the configured database when one is set; dbName only selects the
            // target when DatabaseName is null, while the query text itself always names dbName.
            var result = _influxDbClientBase.QueryWithPost(_influxDbConfiguration.DatabaseName ?? dbName, Measurement.ShowMeasurementOnDB(dbName));
            return result.ConvertToList();
        }


        /// <summary>
        /// Returns, per measurement, a map from field key to its column type. The retention policy
        /// defaults to autogen, and tableName may be null to cover every measurement.
        /// </summary>
        public Dictionary<string, Dictionary<string, DataHelper.Entities.ColumnDataType>> ShowFieldKeys(string dbName, string tableName = null, string retentionPolicyName = "autogen")
        {
            var result = _influxDbClientBase.QueryWithPost(_influxDbConfiguration.DatabaseName ?? dbName, Measurement.ShowFieldKeys(dbName, tableName, retentionPolicyName));
            return result.ConvertToFieldKeys();
        }




        /// <summary>
        /// Returns each measurement name mapped to its tag keys. ShowColumns and ShowTags filter
        /// this map by table name.
        /// </summary>
        public Dictionary<string, List<string>> ShowTagKeys(string dbName)
        {
            var result = _influxDbClientBase.QueryWithPost(_influxDbConfiguration.DatabaseName ?? dbName, Measurement.ShowTagKeys(dbName));
            return result.ConvertToDictionaryList();
        }

        public bool CreateDatabaseIfNotExist(string name)
        {
            // The result reports only whether the HTTP call succeeded; the name is sent as given.
            var response = _influxDbClientBase.CreateDatabase(new DataBase { Name = name });
            return response.Success;
        }


        /// <summary>
        /// 创建或更新持续查询
        /// </summary>
        /// <param name="queryRules"></param>
        public void CreateOrUpdateQueryRules(List<QueryRuleConfig> queryRules)
        {
            // Each rule is handled on its own: its old continuous query is dropped, the new
            // statement is generated for the configured database and sent. Neither the drop result
            // nor the create result is checked, so a failing rule does not stop the rest.
            foreach (var queryRule in queryRules)
            {
                DropContinuousQuery(queryRule);
                var strCQ = queryRule.ExpressionsToSql(_influxDbConfiguration.DatabaseName);
                var result = _influxDbClientBase.Query(_influxDbConfiguration.DatabaseName, strCQ);
            }
        }

        /// <summary>
        /// 创建或更新持续查询
        /// </summary>
        /// <param name="queryRule"></param>
        /// <param name="errorReason"></param>
        public bool CreateOrUpdateQueryRule(QueryRuleConfig queryRule, out string errorReason)
        {
            errorReason = string.Empty;
            // A continuous query cannot be redefined in place, so any existing one with this name
            // is dropped first. The drop result is ignored because the query may not exist yet,
            // for example on first creation.
            DropContinuousQuery(queryRule);
            var strCQ = queryRule.ExpressionsToSql(_influxDbConfiguration.DatabaseName);
            var result = _influxDbClientBase.Query(_influxDbConfiguration.DatabaseName, strCQ);
            // On failure the server's response body becomes errorReason, which is otherwise left
            // empty.
            if (result.Success == false)
            {
                errorReason = result.Body;
            }
            return result.Success;
        }


        /// <summary>
        /// 得到持续查询的Sql(仅测试用)
        /// </summary>
        /// <param name="queryRule"></param>
        /// <returns></returns>
        public string GetContinuousQuery(QueryRuleConfig queryRule)
        {
            // Only renders the statement; nothing is sent to the server.
            var strCQ = queryRule.ExpressionsToSql(_influxDbConfiguration.DatabaseName);
            return strCQ;
        }

        /// <summary>
        /// 删除持续查询
        /// </summary>
        /// <param name="queryRule"></param>
        /// <returns></returns>
        public bool DropContinuousQuery(QueryRuleConfig queryRule)
        {
            // Both names are wrapped in double quotes and escaped with EscapeInfluxIdentifier, so
            // a name containing a quote or backslash stays a single identifier.
            var selectSql = "DROP CONTINUOUS QUERY \"" + EscapeInfluxIdentifier(queryRule.Name) + "\" ON \"" + EscapeInfluxIdentifier(_influxDbConfiguration.DatabaseName) + "\"";
            var result = _influxDbClientBase.Query(_influxDbConfiguration.DatabaseName, selectSql);
            return result.Success;
        }


        //得到聚合的名称 例如：MEAN，LAST
        private string GetAgregateFun(List<string> aggregate)
        {
            var agegate = "";
            for (var i = 0; i < aggregate.Count; i++)
            {
                if (i == 0)
                {
                    agegate = aggregate[i];
                }
                else
                {
                    agegate += "," + aggregate[i];
                }
            }
            return agegate;
        }


        /// <summary>
        /// 删除数据库
        /// </summary>
        /// <param name="name">数据库名字</param>
        /// <returns></returns>
        public bool DropDatabase(string name)
        {
            // The success flag comes straight from the proxy response; no name check is made here.
            var response = _influxDbClientBase.DropDatabase(name);
            return response.Success;
        }



        /// <summary>
        /// 列出所有数据库名称
        /// </summary>  
        public List<string> ShowDatabases()
        {
            var _response = _influxDbClientBase.ShowDatabases();
            return _response.ConvertToList(); ;
        }

        /// <summary>
        /// 获取一个表中的列信息
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public Dictionary<string, string> GetColumnInfosByTableName(string dbName, string tableName)
        {
            var result = new Dictionary<string, string>();
            var showTagKeys = ShowTagKeys(dbName); ;
            var columns = showTagKeys[tableName];
            return result;
        }

        /// <summary>
        /// 创建带有保留期的数据库
        /// </summary>
        /// <param name="hours"></param>
        /// <param name="dbName"></param>
        /// <returns></returns>
        public bool CreateDatabaseWithElapsedHours(string dbName, int hours)
        {
            // The retention period in hours is passed through to the proxy along with the new
            // database.
            var response = _influxDbClientBase.CreateDatabaseWithElapsedHours(new DataBase { Name = dbName }, hours);
            return response.Success;
        }
        #endregion
        #region RetentionPolicyName


        /// <summary>
        /// 获得原则策略信息
        /// </summary>
        /// <param name="dbName"></param>
        /// <returns></returns>
        public List<SCADA.InfluxDB.Entities.RetentionPolicy> GetRetentionPolicies(string dbName)
        {
            // Only the first statement result is used. When there is none, null is passed on to
            // RetentionPolicy.GetRetentionPolicies instead of a list.
            var apiResponse = _influxDbClientBase.ShowRetentionPolicies(new DataBase { Name = dbName });
            var results = apiResponse.ReadAs<QueryResult>().Results.FirstOrDefault();
            return Entities.RetentionPolicy.GetRetentionPolicies(results?.Series.ToList());
        }

        /// <summary>
        /// 获得原则策略的名称
        /// </summary>
        /// <param name="dbName"></param>
        /// <returns></returns>
        public List<string> GetRetentionPoliciesName(string dbName)
        {
            // Same lookup as GetRetentionPolicies, reduced to the policy names in server order.
            var polcyNames = new List<string>();
            var apiResponse = _influxDbClientBase.ShowRetentionPolicies(new DataBase { Name = dbName });
            var results = apiResponse.ReadAs<QueryResult>().Results.FirstOrDefault();
            var series = Entities.RetentionPolicy.GetRetentionPolicies(results?.Series.ToList());
            foreach (var item in series)
            {
                polcyNames.Add(item.Name);
            }
            return polcyNames;
        }


        /// <summary>
        /// 创建保留策略
        /// </summary>
        /// <param name="policyName"></param>
        /// <param name="dbName"></param>
        /// <param name="duration"></param>
        /// <param name="shardDuration"></param>
        /// <returns></returns>
        public bool CreateRetentionPolicy(string policyName, string dbName, string duration, string shardDuration)
        {
            // Replication and the default flag are not set here; only name, duration and shard
            // group duration go into the request.
            var response = _influxDbClientBase.CreateRetentionPolicy(dbName, new Entities.RetentionPolicy { Name = policyName, Duration = duration, ShardGroupDuration = shardDuration });
            return response.Success;
        }

        /// <summary>
        /// 创建保留策略
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="policy"></param>
        /// <returns></returns>
        public bool CreateRetentionPolicy(string dbName, Entities.RetentionPolicy policy)
        {
            var response = _influxDbClientBase.CreateRetentionPolicy(dbName, policy);
            return response.Success;
        }


        public bool CreateOrUpdateRetentionPolicy(RetentionPolicyConfig policy)
        {
            var result = false;
            // A policy is only processed when its duration in days is positive, below
            // int.MaxValue, and it has a non-blank name; otherwise the result stays false and
            // nothing is sent.
            if (policy.Duration < int.MaxValue && policy.Duration > 0 && !string.IsNullOrWhiteSpace(policy.Name))
            {
                // Days become hours for InfluxDB duration strings, for example 30 days → 720 →
                // "720h".
                var dbElapsedHours = ((int)policy.Duration) * 24;//将以天为单位的持续时间转化为小时
                // CheckElapsedHours already creates or widens the policy on the server and sets
                // ElapsedHours. A true result therefore means the server now matches, so the
                // method returns without a second request.
                if (CheckElapsedHours(dbElapsedHours, policy.Name))
                {
                    return true;
                }
                else
                {
                    // Reached only when CheckElapsedHours failed. The method then tries a plain
                    // create with the hour duration and no shard group duration, and returns that
                    // result.
                    var rp = new Entities.RetentionPolicy();
                    rp.Name = policy.Name;
                    rp.Duration = $"{dbElapsedHours}h";  //需要持续X个小时
                    result = CreateRetentionPolicy(_influxDbConfiguration.DatabaseName, rp);
                }
            }
            return result;
        }

        public void CreateOrUpdateRetentionPolicys(List<RetentionPolicyConfig> policys)
        {

            // Same rules as CreateOrUpdateRetentionPolicy, applied to each policy in turn with no
            // result reported. ElapsedHours ends up holding the hours of the last valid policy
            // checked.
            foreach (var policy in policys)
            {
                if (policy.Duration < int.MaxValue && policy.Duration > 0 && !string.IsNullOrWhiteSpace(policy.Name))
                {
                    var dbElapsedHours = ((int)policy.Duration) * 24;//将以天为单位的持续时间转化为小时
                    if (CheckElapsedHours(dbElapsedHours, policy.Name))
                    {
                        continue;
                    }
                    else
                    {
                        var rp = new Entities.RetentionPolicy();
                        rp.Name = policy.Name;
                        rp.Duration = $"{dbElapsedHours}h";  //需要持续X个小时
                        CreateRetentionPolicy(_influxDbConfiguration.DatabaseName, rp);
                    }
                }
            }
        }

        /// <summary>
        /// 修改保留策略
        /// </summary>
        /// <param name="policyName"></param>
        /// <param name="dbName"></param>
        /// <param name="duration"></param>
        /// <param name="shardDuration"></param>
        /// <param name="replication"></param>
        /// <param name="isDefault">是否使用默认policy</param>
        /// <returns></returns>
        public bool AlterRetentionPolicy(string policyName, string dbName, string duration, string shardDuration, int replication, bool isDefault)
        {
            // Every setting is sent together, so a caller changing one of them must pass the
            // current values of the others, as CheckElapsedHours does with replication and the
            // default flag.
            var response = _influxDbClientBase.AlterRetentionPolicy(dbName, new Entities.RetentionPolicy
            {
                Name = policyName,
                Duration = duration,
                ShardGroupDuration = shardDuration,
                ReplicationCopies = replication,
                Default = isDefault
            });
            return response.Success;
        }

        /// <summary>
        /// 删除保留策略
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="policyName"></param>
        /// <returns></returns>
        public bool DropRetentionPolicy(string dbName, string policyName)
        {
            // The success flag of the drop request is returned; a missing policy shows up as a
            // failed response.
            var response = _influxDbClientBase.DropRetentionPolicy(dbName, policyName);
            return response.Success;
        }
        #endregion
        #region Shard

        /// <summary>
        /// 获取分片列表
        /// </summary>
        /// <returns></returns>
        public List<SCADA.InfluxDB.Entities.Shard> GetShards()
        {
            var apiResponse = _influxDbClientBase.ShowShards();
            // Series from every statement result are flattened, and each series may give several
            // Shard rows through GetShardFromSerie.
            return apiResponse.ReadAs<DataHelper.Entities.QueryResult>().Results
                .SelectMany(r => r.Series)
                .SelectMany(s => SCADA.InfluxDB.Entities.Shard.GetShardFromSerie(s)).ToList();
        }


        /// <summary>
        /// 删除分片
        /// </summary>
        /// <param name="shardId"></param>
        /// <returns></returns>
        public bool DropShard(int shardId)
        {
            var response = _influxDbClientBase.DropShard(shardId);
            return response.Success;
        }

        /// <summary>
        /// 删除表
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="measurement"></param>
        /// <returns></returns>
        public bool DropMeasurement(string dbName, string measurement)
        {
            // The DROP statement is sent to the database given here, not the configured one.
            var drop = InfluxDB.Entities.Measurement.DropMeasurement(measurement);
            var result = _influxDbClientBase.QueryWithPost(dbName, drop);
            return result.Success;
        }
        #endregion
        #region RecordOperation

        /// <summary>
        /// 插入一条数据
        /// </summary>
        /// <typeparam name="T">插入类型</typeparam>
        /// <param name="insertObj">插入实体</param>
        /// <param name="retentionPolicy">保留策略名称,默认为autogen</param>
        /// <returns></returns>
        public bool Insert<T>(T insertObj, string retentionPolicy = "autogen")
        {
            // A null or empty policy name falls back to autogen, so callers can pass an empty
            // value to mean the default.
            retentionPolicy = !string.IsNullOrEmpty(retentionPolicy) ? retentionPolicy : "autogen";
            return InsertRange(new[] { insertObj }, retentionPolicy);
        }

        /// <summary>
        /// 插入一条数据
        /// </summary>
        /// <typeparam name="T">插入类型</typeparam>
        /// <param name="insertObj">插入实体</param>
        /// <param name="retentionPolicy">保留策略名称,默认为autogen</param>
        /// <returns></returns>
        public bool InsertWithSettings<T>(T insertObj, string tableName = null, string retentionPolicy = "autogen")
        {
            // A non-empty tableName replaces the measurement the mapping would give, through
            // InsertRange.
            retentionPolicy = !string.IsNullOrEmpty(retentionPolicy) ? retentionPolicy : "autogen";
            return InsertRange(new[] { insertObj }, tableName, retentionPolicy);
        }

        public bool InsertPoints(IEnumerable<Point> points, string retentionPolicy = "autogen")
        {
            retentionPolicy = !string.IsNullOrEmpty(retentionPolicy) ? retentionPolicy : "autogen";
            // No points is reported as a failed write (false), whereas points that all fall
            // outside the retention window are reported as success below.
            if (points == null || !points.Any())
            {
                return false;
            }
            // Drops points older than ElapsedHours before anything is sent, so the server never
            // receives data that the retention policy would expire at once.
            var elapsedPoints = ElapsedPoints(points);
            if (!elapsedPoints.Any())
            {
                //保留期过滤后，没数据了。
                return true;
            }
            try
            {
                // The proxy's formatter serializes the points. The write always targets the
                // configured database, whatever database the points came from.
                var request = new WriteRequest(_influxDbClientBase.GetFormatter())
                {
                    Database = _influxDbConfiguration.DatabaseName,
                    Points = elapsedPoints,
                    RetentionPolicy = retentionPolicy
                };
                InfluxDbApiResponse response = null;
                
                // Timestamps are sent at millisecond precision, so each point's Timestamp must be
                // expressed at that resolution.
                response = _influxDbClientBase.Write(request, ToTimePrecision(TimeUnit.Milliseconds));

                if (!response.Success)
                {
                    Log?.Error($"response.StatusCode:{response.StatusCode},response.Body:{response.Body},code:{response.StatusCode}");
                }
                return response.Success;
            }
            catch (Exception ex)
            {
                Log?.Error(ex.ToString());
                return false;
            }
        }

        private IEnumerable<Point> ElapsedPoints(IEnumerable<Point> points)
        {
            // ElapsedHours of 0 or less means CheckElapsedHours has not set a window, so every
            // point is passed through unchanged, including those with no timestamp.
            if (ElapsedHours <= 0)
            {
                //未设置过滤。
                return points;
            }

            var result = new List<Point>();
            // Age is measured against local time, so point timestamps are compared as local
            // values. With ElapsedHours 48, a point 50 hours old is dropped and one 47.5 hours old
            // is kept.
            var now = DateTime.Now;
            foreach (var point in points)
            {
                // A point with no timestamp is dropped whenever a window is set, because its age
                // cannot be checked.
                if (point.Timestamp.HasValue)
                {
                    //保留期过滤。
                    if ((now - point.Timestamp.Value).TotalHours <= ElapsedHours)
                    {
                        result.Add(point);
                    }
                }
            }
            return result;
        }

        public bool InsertRange<T>(T[] insertObjs, string tableName, string retentionPolicy = "autogen")
        {
            retentionPolicy = !string.IsNullOrEmpty(retentionPolicy) ? retentionPolicy : "autogen";
            try
            {
                // The array keeps the input order: point i comes from insertObjs[i].
                var points = new Point[insertObjs.Length];
                for (int i = 0; i < insertObjs.Length; i++)
                {
                    // MappingCache turns the object's mapped properties into measurement, tags and
                    // fields.
                    var point = MappingCache.ConvertToPoint(insertObjs[i]);
                    // An empty or null tableName keeps the measurement chosen by the mapping.
                    if (!string.IsNullOrEmpty(tableName))
                    {
                        point.Measurement = tableName;
                    }
                    points[i] = point;
                }
                return InsertPoints(points, retentionPolicy);
            }
            catch (Exception ex)
            {
                // Mapping errors are logged and rethrown so the caller sees them. Write errors
                // inside InsertPoints are already turned into false.
                Log?.Error(ex.ToString());
                throw;
            }

        }
        public bool InsertRange<T>(T[] insertObjs, string retentionPolicy = "autogen")
        {
            retentionPolicy = !string.IsNullOrEmpty(retentionPolicy) ? retentionPolicy : "autogen";
            // Passes a null table name, so every point keeps its mapped measurement.
            return InsertRange(insertObjs, null, retentionPolicy);
        }
        #endregion
        #region QueryOperation

        public Pong Ping()
        {
            // ResponseTime covers only the proxy ping round trip.
            var stopwatch = Stopwatch.StartNew();
            var response = _influxDbClientBase.Ping();
            stopwatch.Stop();
            return new Pong
            {
                Version = response.Body,
                ResponseTime = stopwatch.Elapsed,
                Success = response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.NoContent
            };
        }



        /// <summary>
        /// Requires the response to hold exactly one statement result, because Single throws
        /// otherwise. Send one statement per call.
        /// </summary>
        public List<T> Query<T>(string query) where T : class, new()
        {
            //得到了查询结果
            var queryResult = _influxDbClientBase.Query(_influxDbConfiguration.DatabaseName, query).ReadAs<DataHelper.Entities.QueryResult>();

            Validate.NotNull(queryResult, nameof(queryResult));
            Validate.NotNull(queryResult.Results, nameof(queryResult.Results));

            // An error reported inside the result is raised as InfluxDbApiException with
            // BadRequest, whatever HTTP status the server returned.
            var error = queryResult.Results.Single().Error;
            if (error != null)
            {
                throw new InfluxDbApiException(HttpStatusCode.BadRequest, error);
            }
            var serie = queryResult.Results.Single().Series;
            var resultList = new List<T>();
            // A query that matches nothing has null Series and yields an empty list; each series
            // otherwise adds its rows converted to T.
            if (serie != null)
            {
                foreach (var seriesItem in serie)
                {
                    var currentList = seriesItem.ConvertFromSerieToObj<T>();
                    resultList.AddRange(currentList);
                }
            }
            return resultList;
        }


        /// <summary>
        /// Same single-result rule and error handling as Query&lt;T&gt;, but returns the raw
        /// series. The array may be null when nothing matched.
        /// </summary>
        public Serie[] QueryToSeries(string query)
        {
            //得到了查询结果
            var queryResult = _influxDbClientBase.Query(_influxDbConfiguration.DatabaseName, query).ReadAs<DataHelper.Entities.QueryResult>();

            Validate.NotNull(queryResult, nameof(queryResult));
            Validate.NotNull(queryResult.Results, nameof(queryResult.Results));

            var error = queryResult.Results.Single().Error;
            if (error != null)
            {
                throw new InfluxDbApiException(HttpStatusCode.BadRequest, error);
            }
            return queryResult.Results.Single().Series;
        }

        /// <summary>
        /// Built for semicolon-separated batches: one statement result per statement, all series
        /// merged in statement order.
        /// </summary>
        public List<Serie> MultipleQueries(string query)
        {
            var series = new List<Serie>();
            //得到了查询结果
            var queryResult = _influxDbClientBase.Query(_influxDbConfiguration.DatabaseName, query).ReadAs<DataHelper.Entities.QueryResult>();

            Validate.NotNull(queryResult, nameof(queryResult));
            Validate.NotNull(queryResult.Results, nameof(queryResult.Results));

            // Only the error on the whole response is checked here. An error inside one statement
            // result leaves that result's Series null, and it is skipped below.
            var error = queryResult.Error;
            if (error != null)
            {
                throw new InfluxDbApiException(HttpStatusCode.BadRequest, error);
            }
            if (queryResult.Results.Any())
            {
                foreach (var resultItem in queryResult.Results)
                {
                    // Results with no series, such as a value-type measurement with no rows in the
                    // range, add nothing instead of failing.
                    if (resultItem.Series != null)
                    {
                        var currentSeries = resultItem.Series.ToList();
                        series.AddRange(currentSeries);
                    }
                }
            }
            return series;
        }

        private string QueryToRespone(string query)
        {
            // Returns the raw JSON body without checking the status code, so errors come back as
            // text as well.
            return _influxDbClientBase.Query(_influxDbConfiguration.DatabaseName, query).Body;
        }

        //得到查询语句
        #region influxDB的查询语句

        private string GetOrderEnum(bool? _isDesc)
        {
            // Null and false both give Asc, because Convert.ToBoolean on a null boxed value
            // returns false; only true gives Desc.
            var order = "Asc";
            if (Convert.ToBoolean(_isDesc))
            {
                order = "Desc";
            }
            else
            {
                order = "Asc";
            }
            return order;
        }



        private string ConditionsToSql(List<string> objectPaths, DateTime startTime, DateTime endTime, bool? _isDesc, int maxCount, int offset, string rpName = "autogen")
        {
            // An empty path list gives null rather than a query, and the callers pass that null on
            // to the proxy.
            if (objectPaths.Count == 0)
            {
                return null;
            }
            var files = new List<string>();

            var order = GetOrderEnum(_isDesc);
            var field = "";
            var tagTypeWhere = "";
            string TagType = null;
            // The shared WHERE fragment matches any of the paths by Name and ParentPath; TagType
            // is the measurement prefix taken from the first path.
            tagTypeWhere = GetStuff(objectPaths, out TagType);
            string measurement = "";


            // Builds four statements, one per value-type suffix. For the first path
            // "IO.Line1.Temp" they read TagRecord_INT, TagRecord_BOOL, TagRecord_STR and
            // TagRecord_FLOAT. Limit and offset apply per measurement, so a batch can return up to
            // 4 × maxCount rows.
            for (int i = 0; i < 4; i++)
            {
                measurement = ("\"" + TagType + influxdbDataType[i]) + "\"";
                // Times are printed without a zone in "yyyy-MM-dd HH:mm:ss", so the DateTime
                // values are used exactly as passed in.
                field += $"select * from \"{rpName}\"." + measurement + $" where time >='{startTime.ToString("yyyy-MM-dd HH:mm:ss")}' and time< '{endTime.ToString("yyyy-MM-dd HH:mm:ss")}' and({tagTypeWhere})" + $"order by time {order} limit {maxCount} offset {offset};";


            }
            return field;
        }


        /// <summary>
        /// Counts instead of selecting rows, over the same four measurements and filter as
        /// ConditionsToSql, with no ordering or paging.
        /// </summary>
        private string ConditionsToCountSql(List<string> objectPaths, DateTime startTime, DateTime endTime, string rpName = "autogen")
        {
            if (objectPaths.Count == 0)
            {
                return null;
            }
            var field = "";
            string tagTypeWhere = "";
            string TagType = null;
            tagTypeWhere = GetStuff(objectPaths, out TagType);

            string mea = "";
            for (int i = 0; i < 4; i++)
            {
                mea = ("\"" + TagType + influxdbDataType[i]) + "\"";
                field += $"select count(*) from \"{rpName}\"." + mea + $" where time >='{startTime.ToString("yyyy-MM-dd HH:mm:ss")}' and time< '{endTime.ToString("yyyy-MM-dd HH:mm:ss")}' and({tagTypeWhere});";

            }

            return field;
        }


        /// <summary>
        /// Table-wide variant: no tag filter, and tableName is the prefix for the four suffixes, so
        /// "Alarm" reads Alarm_INT through Alarm_FLOAT.
        /// </summary>
        private string ConditionsToSql(string tableName, DateTime startTime, DateTime endTime, bool? _isDesc, int maxCount, int offset =0, string rpName = "autogen")
        {
            var files = new List<string>();

            var order = GetOrderEnum(_isDesc);
            var field = "";

            var measurement = tableName;
            var mea = "";
            for (int i = 0; i < 4; i++)
            {
                mea = ("\"" + measurement + influxdbDataType[i]) + "\"";
                field += $"select * from \"{rpName}\"." + mea + $" where time >='{startTime.ToString("yyyy-MM-dd HH:mm:ss")}' and time< '{endTime.ToString("yyyy-MM-dd HH:mm:ss")}'" + $"order by time {order} limit {maxCount} offset {offset};";

            }
            return field;
        }

        /// <summary>
        /// Builds an OR of (Name, ParentPath) pairs, one per path, with every value escaped as an
        /// InfluxQL string literal.
        /// </summary>
        private string GetStuff(List<string> objectPaths, out string TagType)
        {
            string tagTypeWhere = null;
            TagType = null;
            for (int i = 0; i < objectPaths.Count; i++)
            {
                var objectPath = objectPaths[i];

                // The last dot-separated segment is the tag name. "IO.Line1.Temp" gives name
                // "Temp" and, after removing ".Temp", parentPath "IO.Line1". A path with no dot
                // keeps the whole path as both name and parentPath.
                var name = objectPath.Split('.').Last();

                var parentPath = objectPath.Replace("." + name, "");
                if (i == 0)
                {

                    tagTypeWhere += $"(\"Name\"='{EscapeInfluxString(name)}' and \"ParentPath\"='{EscapeInfluxString(parentPath)}')";
                    // Only the first path decides the measurement prefix, so every path in one
                    // call is searched in the same record family.
                    TagType = GetTagType(objectPath);

                }
                else
                {
                    tagTypeWhere += $"or(\"Name\"='{EscapeInfluxString(name)}' and \"ParentPath\"='{EscapeInfluxString(parentPath)}')";



                }

            }

            return tagTypeWhere;
        }

        private static string EscapeInfluxString(string value)
        {
            // Backslashes are doubled before quotes are escaped. Otherwise the backslash added for
            // a quote would itself be doubled. "O'Brien" becomes "O\'Brien"; null stays null.
            return value?.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        private static string EscapeInfluxIdentifier(string value)
        {
            // Same order as EscapeInfluxString, but for double-quoted identifiers such as
            // continuous-query and database names.
            return value?.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }



        #endregion

        public Task<List<Serie>> QueryToSerieAsync(List<string> objectPaths, DateTime startTime, DateTime endTime, bool? Asc, int maxCount, int offset = 0, string rpName = "autogen")
        {
            {
                // The query runs on a thread-pool task, and the call returns at once.
                return Task<List<Serie>>.Factory.StartNew(() =>
                {
                    try
                    {
                        var query = ConditionsToSql(objectPaths, startTime, endTime, Asc, maxCount, offset, rpName);
                        return MultipleQueries(query).ToList();
                    }
                    catch (Exception ex)
                    {
                        // Rethrows the innermost of up to two wrapped exceptions so callers see
                        // the underlying error, or the original one when it is not wrapped.
                        throw ex.InnerException?.InnerException ?? ex;
                    }
                });
            }
        }

        public Task<List<Serie>> QueryToSerieAsync(string recordType, DateTime startTime, DateTime endTime, bool? Asc, int maxCount, int offset = 0, string rpName = "autogen")
        {
            {
                return Task<List<Serie>>.Factory.StartNew(() =>
                {
                    try
                    {
                        var query = ConditionsToSql(recordType, startTime, endTime, Asc, maxCount,offset, rpName);
                        return MultipleQueries(query).ToList();
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
        }
        /// <summary>
        /// Aggregated history: the aggregate flags and time unit codes are turned into InfluxQL by
        /// AggregateHelper. The rows are grouped into buckets of interval units per tag, over the
        /// same four value-type measurements.
        /// </summary>
        public Task<List<Serie>> QueryInterval(List<string> objectPaths, DateTime startTime, DateTime endTime,
            uint aggregate, uint interval, uint timeUnit, bool? isDesc, int maxCount, string rpName = "autogen")
        {
            return Task<List<Serie>>.Factory.StartNew(() =>
            {
                // A missing or empty path list, or flags that give no aggregate functions, makes
                // the task return null, not an empty list.
                if (objectPaths == null || !objectPaths.Any())
                {
                    return null;
                }
                var whereSB = new StringBuilder();
                var builder = new StringBuilder();
                var measurement = "";
                var tagType = "";

                //获取聚合运算的类型
                var order = GetOrderEnum(isDesc);
                var aggregateList = AggregateHelper.GetAggregateList(aggregate);

                if (aggregateList == null || !aggregateList.Any())
                {
                    return null;
                }
                var timeUintStr = AggregateHelper.GetTimeUint(timeUnit);
                // Same Name/ParentPath filter as GetStuff, built inline. The measurement prefix
                // again comes from the first path only.
                for (int i = 0; i < objectPaths.Count; i++)
                {
                    var objectPath = objectPaths[i];

                    var name = objectPath.Split('.').Last();

                    var parentPath = objectPath.Replace("." + name, "");
                    if (i == 0)
                    {

                        whereSB.Append($"(\"Name\"='{EscapeInfluxString(name)}' and \"ParentPath\"='{EscapeInfluxString(parentPath)}')");
                        tagType = GetTagType(objectPath);

                    }
                    else
                    {
                        whereSB.Append($"or(\"Name\"='{EscapeInfluxString(name)}' and \"ParentPath\"='{EscapeInfluxString(parentPath)}')");
                    }

                }

                var selectFun = new StringBuilder();
                // Each aggregate is applied to the Value field. A list of MEAN and LAST gives
                // MEAN("Value"),LAST("Value").
                for (int i = 0; i < aggregateList.Count; i++)
                {
                    if (i == 0)
                    {
                        selectFun.Append(aggregateList[i] + "(\"Value\")");
                    }
                    else
                    {
                        selectFun.Append("," + aggregateList[i] + "(\"Value\")");
                    }
                }
                for (int i = 0; i < 4; i++)
                {
                    measurement = ("\"" + tagType + influxdbDataType[i]) + "\"";
                    builder.Append("select " + selectFun.ToString() + " from \"" + rpName + "\"." + measurement);
                    builder.Append($" where time >='{startTime.ToString("yyyy-MM-dd HH:mm:ss")}'");
                    builder.Append($" and time< '{endTime.ToString("yyyy-MM-dd HH:mm:ss")}' and({whereSB.ToString()})");
                    // Grouping by Name and ParentPath as well as time keeps each tag in its own
                    // series. With interval 5 the bucket is time(5 followed by the unit string).
                    builder.Append($" GROUP BY time({interval}{timeUintStr}),\"Name\",\"ParentPath\"");
                    builder.Append($" order by time {order};");
                }
                return MultipleQueries(builder.ToString());
            });
        }

        private string GetTagType(string fullName)
        {
            string TagType = "";
            var itemType = fullName.Split('.').FirstOrDefault();
            // Compares the first path segment trimmed and lower-cased, so " IO" and "Tag" both
            // select TagRecord; every other prefix selects Alarm.
            if (itemType.Trim().ToLower().Equals("io") || itemType.Trim().ToLower().Equals("tag"))
            {
                TagType = queryType[0];
            }
            else
            {
                TagType = queryType[1];
            }
            return TagType;
        }

        #endregion

        /// <summary>
        /// Turns the enum into the precision code the write endpoint expects: s, ms or u. Any other
        /// unit throws ArgumentException.
        /// </summary>
        private string ToTimePrecision(TimeUnit timeUnit)
        {
            switch (timeUnit)
            {
                case TimeUnit.Seconds:
                    return "s";
                case TimeUnit.Milliseconds:
                    return "ms";
                case TimeUnit.Microseconds:
                    return "u";
                default:
                    throw new ArgumentException($"time precision must be {TimeUnit.Seconds}, {TimeUnit.Milliseconds} or {TimeUnit.Microseconds}");
            }

        }

        public bool TestConnect(out string errorReason)
        {
            var pong = Ping();
            // errorReason first carries the ping body. When the ping succeeds it is replaced by
            // the authentication outcome, which then decides the result.
            errorReason = pong.Version;

            if (pong.Success)
            {
                return AuthenticateUser(_influxDbConfiguration.UserName, _influxDbConfiguration.Password, out errorReason);
            }

            return pong.Success;
        }

        public void Dispose()
        {
            _influxDbClientBase?.Dispose();
        }

        /// <summary>
        /// 检查保留持续时间
        /// </summary>
        /// <param name="elapsedHours">保留持续时间（小时）</param>
        /// <param name="retentionPolicyName"></param>
        public bool CheckElapsedHours(int elapsedHours, string retentionPolicyName = "autogen")
        {
            // The window is stored before the server lookup, so InsertPoints filters by it even if
            // the create or alter request below fails.
            ElapsedHours = elapsedHours;

            // Names are matched exactly and case-sensitively against the policies of the
            // configured database.
            var current = GetRetentionPolicies(_influxDbConfiguration.DatabaseName).FirstOrDefault(rp => rp.Name == retentionPolicyName);
            if (current != null)
            {
                var currentElapsedHours = current.GetDurationHours();
                // The server keeps the longer of the two periods. Equal or shorter requests change
                // nothing and return true. With 720 hours on the server, a request for 168 is
                // skipped, while one for 2160 alters the policy.
                if (currentElapsedHours == elapsedHours)
                {
                    //保留期设置与当前保留可一致。
                    return true;
                }
                else if (elapsedHours < currentElapsedHours)
                {
                    //保留期设置比当前保留期短，跳过。
                    return true;
                }
                else
                {
                    // The shard group duration is derived from the new period. The current
                    // replication count and default flag are reused so that widening the period
                    // does not change them.
                    var shardDuration = Entities.RetentionPolicy.GetShardGroupDuration(elapsedHours);
                    return AlterRetentionPolicy(current.Name, _influxDbConfiguration.DatabaseName, $"{elapsedHours}h", shardDuration, current.ReplicationCopies, current.Default);
                }
            }
            else
            {
                // A missing policy is created with the requested hours and a derived shard group
                // duration.
                var shardDuration = Entities.RetentionPolicy.GetShardGroupDuration(elapsedHours);
                return CreateRetentionPolicy(retentionPolicyName, _influxDbConfiguration.DatabaseName, $"{elapsedHours}h", shardDuration);
            }


        }


        #region 版本兼容
        public Task<string> QueryToStringAsync(List<string> objectPaths, DateTime startTime, DateTime endTime, bool? isDesc, int maxCount, int offset = 0, string rpName = "autogen")
        {
            return Task<string>.Factory.StartNew(() =>
            {
                // Same statement batch as QueryToSerieAsync, but the task yields the raw response
                // body text.
                var query = ConditionsToSql(objectPaths, startTime, endTime, isDesc, maxCount, offset, rpName);
                var result = QueryToRespone(query);
                return result;
            });
        }
        public Task<long> Count(List<string> objectPaths, DateTime startTime, DateTime endTime, string rpName = "autogen")
        {
            return Task<long>.Factory.StartNew(() =>
            {
                var query = ConditionsToCountSql(objectPaths, startTime, endTime, rpName);
                // The batch holds four count statements, but only the first series returned is
                // read. Its first row, column index 2, is unboxed as a long, so the first series
                // must exist and hold that column as a long.
                var series = MultipleQueries(query);
                return (long)series[0].Values[0][2];
            });
        }



        #endregion

        /// <summary>
        /// 从配置中获取实际的influxdb数据迁移目录
        /// </summary>
        /// <returns></returns>
        public string GetDataDirLocation()
        {
            try
            {
                // A null config path means no InfluxDB config file was found, and the data
                // directory is then unknown (null).
                var confFilePath = ConfHelper.GetInfluxDbConfPath();
                if (confFilePath == null)
                {
                    return null;
                }

                return ConfHelper.GetDataDirLocation(confFilePath);
            }
            catch (Exception e)
            {
                // This catch calls Log without a null check, so an instance built with no logger
                // reaches Log.Warn here on any failure.
                Log.Warn(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// 删除旧的shards
        /// </summary>
        public void DeleteOldShards()
        {
            try
            {
                //释放持续时长量一半的数据库地址
                var shards = GetShards().Where(s => _influxDbConfiguration.DatabaseName.Equals(s.Database, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(s => s.Expiry_Time);

                // Integer division takes the older half, rounded down: 5 shards drop 2, and a
                // single shard drops none.
                var needDrops = shards.Take(shards.Count() / 2);

                if (needDrops.Any())
                {
                    Log.WarnFormat("删除了碎片文件 {0}", string.Join(",", needDrops.Select(s => s.Id)));
                    // All DROP SHARD statements are sent in one POST; failures are only logged as
                    // warnings and never thrown.
                    var drops = needDrops.Select(s => Entities.Shard.DropShard(s.Id)).ToArray();
                    _influxDbClientBase.QueryWithPost(_influxDbConfiguration.DatabaseName, drops);
                }

            }
            catch (Exception e)
            {
                Log.Warn(e.ToString());

            }


        }

        /// <summary>
        /// 重命名数据库
        /// </summary>
        /// <param name="sourceDbName">原数据库名称</param>
        /// <param name="targetDbName">现数据库名称</param>
        /// <returns></returns>
        public bool RenameDatabase(string sourceDbName, string targetDbName)
        {
            // Both sides use the autogen retention policy. A null response from the proxy counts
            // as failure.
            var result = _influxDbClientBase.RenameDatabase(sourceDbName, targetDbName, "autogen", "autogen")?.Success;
            return result ?? false;
        }

        public Tuple<DateTime, DateTime> GetMeasurementStartTimeAndEndTime(string dbName, string measurement, string rpName)
        {
            try
            {
                var proxy = GetProxy();

                // Two one-row reads, the oldest and newest point, sent in one POST. The first
                // result comes from the ascending statement and the second from the descending
                // one.
                var asc = Entities.Measurement.LimitAsc(measurement, rpName);
                var desc = Entities.Measurement.LimitDesc(measurement, rpName);
                var response = proxy.QueryWithPost(dbName, asc, desc);
                if (response.Success)
                {
                    var queryResult = response.ReadAs<QueryResult>();

                    var ascSerie = queryResult.Results[0].Series;
                    var descSerie = queryResult.Results[1].Series;

                    // Column 0 of the first row is the point time, so start is the earliest and
                    // end the latest timestamp. A measurement with no rows throws here, and the
                    // method then returns null after logging.
                    var start = Convert.ToDateTime(ascSerie[0].Values[0][0]);
                    var end = Convert.ToDateTime(descSerie[0].Values[0][0]);

                    return Tuple.Create(start, end);
                }
            }
            catch (Exception ex)
            {
                Log?.Warn(ex.ToString());
            }
            return null;
        }

        public async Task<Tuple<DateTime, DateTime>> GetMeasurementStartTimeAndEndTimeAsync(string dbName, string measurement)
        {

            InfluxDbApiResponse response = null;

            try
            {

                // Same as the synchronous version, but without a retention policy argument, so
                // LimitAsc and LimitDesc use their own default.
                var asc = Entities.Measurement.LimitAsc(measurement);
                var desc = Entities.Measurement.LimitDesc(measurement);
                response = await GetProxy().QueryWithPostAsync(dbName, asc, desc);
                if (response.Success)
                {
                    var queryResult = response.ReadAs<QueryResult>();

                    var ascSerie = queryResult.Results[0].Series;
                    var descSerie = queryResult.Results[1].Series;

                    var start = Convert.ToDateTime(ascSerie[0].Values[0][0]);
                    var end = Convert.ToDateTime(descSerie[0].Values[0][0]);

                    return Tuple.Create(start, end);
                }
            }
            catch (Exception ex)
            {
                Log?.Warn(ex.ToString());
            }
            return null;
        }




        /// <summary>
        /// 插入points到influxdb中（默认使用保留策略保存）
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public async Task<bool> InsertPointsAsync(IEnumerable<Point> points)
        {
            // Unlike InsertPoints, no ElapsedHours filtering is applied. Points go to the
            // retention policy named "default", at millisecond precision.
            if (points == null || !points.Any())
            {
                return false;
            }

            try
            {

                var request = new WriteRequest(_influxDbClientBase.GetFormatter())
                {
                    Database = _influxDbConfiguration.DatabaseName,
                    Points = points,
                    RetentionPolicy = "default"

                };
                InfluxDbApiResponse response = null;

                response = await _influxDbClientBase.WriteAsync(request, ToTimePrecision(TimeUnit.Milliseconds));

                if (!response.Success)
                {
                    Log.Error($"response.StatusCode:{response.StatusCode}");
                }
                return response.Success;
            }
            catch (Exception ex)
            {
                // Write errors are logged and rethrown here, whereas InsertPoints returns false
                // for them.
                Log?.Error(ex.ToString());
                throw;
            }
        }


        #region 接口新加方法
        /// <summary>
        /// 列出记录中的表
        /// </summary>
        /// <returns></returns>
        public List<string> ShowTables(string dbName, bool isCache = true)
        {
            // Same as ShowMeasurements; isCache is not passed on.
            return ShowMeasurements(dbName);
        }


        /// <summary>
        /// 列出对应表中的全部的列
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public List<string> ShowColumns(string dbName, string tableName)
        {
            // Tag keys come first, then field keys. The table must appear in both the tag-key and
            // the field-key results of this database.
            List<string> keys = new List<string>();
            var tagKeys = ShowTagKeys(dbName).Where(t => t.Key.Equals(tableName)).FirstOrDefault().Value.ToList();
            keys.AddRange(tagKeys);
            var fieldKeys = ShowFieldKeys(dbName, tableName).Where(t => t.Key.Equals(tableName)).FirstOrDefault().Value.Keys.ToList();
            keys.AddRange(fieldKeys);
            return keys;
        }
        /// <summary>
        /// 列出对应表的标签字段
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public List<string> ShowTags(string dbName, string tableName)
        {
            List<string> keys = new List<string>();
            var tagKeys = ShowTagKeys(dbName).Where(t => t.Key.Equals(tableName)).FirstOrDefault().Value.ToList();
            keys.AddRange(tagKeys);
            return keys;
        }

        /// <summary>
        /// 列出对应表的列字段
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="tableName"></param>
        /// <param name="retentionPolicyName"></param>
        /// <returns></returns>
        public List<string> ShowFields(string dbName, string tableName, string retentionPolicyName)
        {
            var l = new List<string>();
            // When the table has no field keys, FirstOrDefault yields a pair with a null Value,
            // and the ?. chain turns that into an empty list.
            var fieldKeys = ShowFieldKeys(dbName, tableName, retentionPolicyName).Where(t => t.Key.Equals(tableName)).FirstOrDefault().Value?.Keys?.ToList();
            if (fieldKeys != null)
            {
                l.AddRange(fieldKeys);
            }
            return l;
        }

        public string Query(string query)
        {
            // Raw passthrough: the body of the response from the configured database is returned
            // unchanged.
            return QueryToRespone(query);
        }
        #endregion

    }
}
