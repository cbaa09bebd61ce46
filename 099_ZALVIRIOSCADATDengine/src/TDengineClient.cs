/*
 * Stores and reads time-series points in TDengine over its REST interface, posting SQL text to
 * /rest/sql through one shared HttpClient whose Authorization header is set by the login methods.
 * Writes go through InsertPoints, which groups points by measurement and has BatchInsertOri build
 * multi-row INSERT statements that name each row's subtable by tbname. CreateDatabaseIfNotExist
 * creates the database and then four "TagRecord" super tables, one per value suffix in
 * tdengineDataType, each with Name and ParentPath tags. Reads expand object paths into a WHERE
 * clause and send one statement per suffix table, running them concurrently and merging the
 * results. The Token getter logs in on first use, so any SQL call can trigger a login.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Database;
using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.Database.ExpressionsToSql.Common;
using ZALVIRIO.SCADA.DataHelper.Entities;
using ZALVIRIO.SCADA.TDengine.Entities;
using ZALVIRIO.SCADA.Database.Utilities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Text;
using System.Buffers;
using ZALVIRIO.SCADA.TDengine.interfaces;
using ZALVIRIO.SCADA.TDengine.utils;
using ZALVIRIO.SCADA.DataHelper.Utilities;

namespace ZALVIRIO.SCADA.TDengine
{
    /// <summary>
    /// Implements both ITDengineClient and IInfluxDBAccess, so it can be passed wherever the
    /// InfluxDB access interface is expected. Each instance owns one HttpClient, which Dispose
    /// releases.
    /// </summary>
    public class TDengineClient : ITDengineClient, IInfluxDBAccess
    {
        /// <summary>
        /// Shared by every request, so the Accept header set in the constructor and the
        /// Authorization header set at login apply to all later calls from this instance.
        /// </summary>
        private readonly HttpClient _httpClient;
        private string _token;

        public string Token
        {
            // Reading Token while _token is null calls Login with the configured credentials,
            // which sends a request, stores the result through the setter and can throw. An empty
            // string is not null, so the getter then returns it unchanged and ExecuteSql rejects
            // it as unauthorized.
            get => _token ?? Login(_TDengineConfiguration.UserName, _TDengineConfiguration.Password);
            set => _token = value;
        }

        public IDbLog Log { get; }
        TDengineConnectionConfig _TDengineConfiguration;
        /// <summary>
        /// Number of rows per INSERT statement in BatchInsertOri; for example 12,000 points of one
        /// measurement give statements of 5000, 5000 and 2000 rows.
        /// </summary>
        private readonly int batchSize = 5000;

        /// <summary>
        /// Suffixes appended to a table prefix to form the four super-table names; the query
        /// builders loop over indexes 0 to 3, so this array must keep exactly four entries.
        /// </summary>
        private readonly string[] tdengineDataType = new[] { "_INT", "_BOOL", "_STR", "_FLOAT" };
        /// <summary>
        /// Index 0 is the prefix for the super tables created here and for paths starting with io
        /// or tag; index 1 is used for every other path in GetTagType.
        /// </summary>
        private readonly string[] queryType = new[] { "TagRecord", "Alarm" };

        /// <summary>
        /// No login happens here; the first read of Token, or an explicit Login call,
        /// authenticates. Log may be null, so every use goes through the null-conditional operator.
        /// </summary>
        public TDengineClient(TDengineConnectionConfig tdengineConfiguration, IDbLog log = null
                              )
        {
            _httpClient = new HttpClient();

            _httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
            _TDengineConfiguration = tdengineConfiguration;
            Log = log;
        }

        /// <summary>
        /// 登入TDengine
        /// </summary>
        public string Login(string username ="root", string password = "taosdata")
        {
            // The credentials travel in the URL path. The GET blocks the calling thread through
            // Result until the response arrives.
            var url = $"{_TDengineConfiguration.ServerName}/rest/login/{username}/{password}";
            var response = _httpClient.GetAsync(url).Result;

            // A non-success status throws before any token is stored, so a previous Token and
            // header stay in place.
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception($"登录失败: {response.StatusCode}");
            }

            // The desc field of LoginResult is taken as the token and stored through the setter,
            // so later Token reads return it without another login.
            var result = JsonConvert.DeserializeObject<LoginResult>(response.Content.ReadAsStringAsync().Result);
            Token = result.desc;
            // The header value becomes "Taosd <token>"; an exception from building it is
            // swallowed, which leaves the previous Authorization header in place while Token
            // already holds the new value.
            try
            {
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Taosd", Token);
            }
            catch { }
            return result.desc;
            
        }


        /// <summary>
        /// (异步)登入TDengine
        /// </summary>
        public async Task LoginAsync(string username = "root", string password = "taosdata")
        {
            // This variant sends a POST and reads the token field of LoginResult, while Login
            // sends a GET and reads desc.
            var url = $"{_TDengineConfiguration.ServerName}/rest/login/{username}/{password}";
            var response = await _httpClient.PostAsync(url, null);

            if (!response.IsSuccessStatusCode)
            {
                throw new Exception($"登录失败: {response.StatusCode}");
            }

            var result = JsonConvert.DeserializeObject<LoginResult>(await response.Content.ReadAsStringAsync());
            Token = result.token;

            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Taosd", Token);
        }

        /// <summary>
        /// 创建数据库
        /// </summary>
        public async Task CreateDatabaseAsync(string dbName = "testdb")
        {
            // IF NOT EXISTS makes repeated calls with the same name succeed without error on the
            // server side.
            var sql = $"CREATE DATABASE IF NOT EXISTS {dbName}";
            await ExecuteSqlAsync(sql);
        }

        /// <summary>
        /// 执行SQL
        /// </summary>
        public async Task<ApiResult> ExecuteSqlAsync(string sql)
        {
            // Reading Token here can run a blocking Login when no token is stored yet.
            if (string.IsNullOrEmpty(Token))
            {
                throw new Exception("未授权");
            }

            var url = $"{_TDengineConfiguration.ServerName}" + "/rest/sql";

            var content = new StringContent(sql,System.Text.Encoding.UTF8, "text/plain");
            // The SQL is the raw request body as UTF-8 plain text; the body is read before the
            // status check so a failure message can include the server's explanation.
            var response = await _httpClient.PostAsync(url, content);
            var resultString = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception($"SQL执行失败: {response.StatusCode}\n{resultString}");
            }

            var result = JsonConvert.DeserializeObject<ApiResult>(resultString);
            // A 2xx response can still carry a nonzero TDengine error code; throwing on it means
            // callers of this method only ever receive results with code 0.
            if (result.code != 0)
            {
                throw new Exception($"SQL执行失败: {result.code}\n{result.desc}");
            }
            return result;
        }

        /// <summary>
        /// 同步执行SQL
        /// </summary>
        public ApiResult ExecuteSql(string sql)
        {
            // Same request as ExecuteSqlAsync, but blocking on Result.
            if (string.IsNullOrEmpty(Token))
            {
                throw new Exception("未授权");
            }

            var url = $"{_TDengineConfiguration.ServerName}" + "/rest/sql";

            var content = new StringContent(sql, System.Text.Encoding.UTF8, "text/plain");
            var response = _httpClient.PostAsync(url, content).Result;
            var resultString = response.Content.ReadAsStringAsync().Result;

            if (!response.IsSuccessStatusCode)
            {
                throw new Exception($"SQL执行失败: {response.StatusCode}\n{resultString}");
            }

            // This method does not throw on a nonzero result code; it returns it, and
            // CreateStable, ExistsTable and ExistsNormalTable test that code themselves.
            var result = JsonConvert.DeserializeObject<ApiResult>(resultString);
            return result;
        }

        #region 创建超级表
        /// <summary>
        /// Builds the column list from tableFields and the TAGS clause from tableTags, then
        /// confirms creation with ExistsTable. Each field entry needs a "type" key and may have a
        /// "length"; a missing "type" raises KeyNotFoundException before the try block. For
        /// example, the _INT table from CreateSuperTableIfNotExist becomes create stable if not
        /// exists `db`.`TagRecord_INT` (`time` TIMESTAMP,`Value` …,`QualityStamp` …) TAGS (`Name`
        /// …,`ParentPath` …), with types filled in by TDengineHelper.getColumnType.
        /// </summary>
        public bool CreateStable(string tableName,
                Dictionary<string, Dictionary<string, object>> tableFields,
                Dictionary<string, Dictionary<string, object>> tableTags
               )
        {
            //创建超级表，只设置TAG
            var strFields = new List<string>();
            // The timestamp column is added first so it leads the column list.
            strFields.Add($"`time` TIMESTAMP");
            foreach (var item in tableFields)
            {
                var columnName = item.Key;
                var colunmInfo = item.Value;
                var type = (string)colunmInfo["type"];
                int? length = null;
                if (colunmInfo.ContainsKey("length"))
                {
                    length = Convert.ToInt32(colunmInfo["length"]);
                }

                // A type that getColumnType cannot map yields null or empty, which aborts the
                // whole table with false before any SQL is sent.
                var columnType = TDengineHelper.getColumnType(type, length);

                if (string.IsNullOrEmpty(columnType))
                {
                    Log?.Error("iiot_data_fabric_tdengine_store-> createTable 创建表失败，Fields type类型不正确请检查：" + type);
                    return false;
                }

                strFields.Add($"`{columnName}` {columnType}");
            }
            string fieldsTxt = $"({string.Join(",", strFields)})";
            string tag = "";
            if ((tableTags != null) && (tableTags.Count > 0))
            {
                tag = "TAGS ({0})";
                var strTags = new List<string>();
                foreach (var item in tableTags)
                {
                    var columnName = item.Key;
                    var colunmInfo = item.Value;
                    // Unlike fields, a tag entry without "type" passes null to getColumnType
                    // instead of throwing; only a null mapping is rejected here.
                    var type = colunmInfo.ContainsKey("type") ? colunmInfo["type"].ToString() : null;
                    int? length = null;
                    if (colunmInfo.ContainsKey("length"))
                    {
                        length = Convert.ToInt32(colunmInfo["length"]);
                    }
                    var columnType = TDengineHelper.getColumnType(type, length);
                    if (columnType == null)
                    {
                        Log?.Error("iiot_data_fabric_tdengine_store-> createTable 创建表失败，Tags type类型不正确请检查：" + type);
                        return false;
                    }
                    strTags.Add($"`{columnName}` {columnType}");
                }
                // The tag definitions are inserted into the "TAGS ({0})" template; with no tags,
                // tag stays empty and no TAGS clause is written.
                tag = string.Format(tag, string.Join(",", strTags));
            }
            // Despite its name, tags holds the full definition: the column list followed by the
            // optional TAGS clause.
            string tags = string.Format("{0} {1}", fieldsTxt, tag);

            // The try covers ArgumentException from QuoteIdentifier for names containing a
            // backtick, as well as HTTP failures, and turns both into a logged false.
            try
            {
                var sql = $"create stable if not exists {QuoteIdentifier(_TDengineConfiguration.DatabaseName)}.{QuoteIdentifier(tableName)} {tags}";
                var result = ExecuteSql(sql);
                if (result.code != 0)
                    return false;
                return ExistsTable(_TDengineConfiguration.DatabaseName, tableName);
            }
            catch (Exception ex)
            {
                Log?.Error("iiot_data_fabric_tdengine_store-> createTable 创建超级表失败", ex);
                return false;
            }
        }

        /// <summary>
        /// Same field parsing as CreateStable, but without tags. Here the time column is appended
        /// after the data columns, and the database and table names are concatenated as given.
        /// </summary>
        public bool CreateNormalTable(string tableName, Dictionary<string, Dictionary<string, object>> tableFields)
        {
            var strFields = new List<string>();
            foreach (var item in tableFields)
            {
                var columnName = item.Key;
                var colunmInfo = item.Value;
                var type = (string)colunmInfo["type"];
                int? length = null;
                if (colunmInfo.ContainsKey("length"))
                {
                    length = Convert.ToInt32(colunmInfo["length"]);
                }

                var columnType = TDengineHelper.getColumnType(type, length);

                if (string.IsNullOrEmpty(columnType))
                {
                    Log?.Error("创建表失败，Fields type类型不正确请检查：" + type);
                    return false;
                }

                strFields.Add($"`{columnName}` {columnType}");
            }
            strFields.Add($"`time` TIMESTAMP");
            string fieldsTxt = $"({string.Join(",", strFields)})";

            try
            {
                // The result of the CREATE is not inspected; success is decided by the existence
                // check that follows.
                ExecuteSql("create table if not exists " + _TDengineConfiguration.DatabaseName + "." + tableName + " " + fieldsTxt);
                return ExistsNormalTable(_TDengineConfiguration.DatabaseName, tableName);
            }
            catch (Exception ex)
            {
                Log?.Error("创建普通表失败", ex);
                return false;
            }
        }

        /// <summary>
        /// Works because ExecuteSql returns a nonzero code rather than throwing when the server
        /// rejects SHOW CREATE STABLE for an unknown table; an HTTP-level failure still throws.
        /// </summary>
        public bool ExistsTable(string dbName, string tableName)
        {
            var sql = "SHOW CREATE STABLE " + QuoteIdentifier(dbName) + "." + QuoteIdentifier(tableName);
            var json = ExecuteSql(sql);
            if (json.code == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Same check as ExistsTable, using SHOW CREATE TABLE for ordinary tables.
        /// </summary>
        public bool ExistsNormalTable(string dbName, string tableName)
        {
            var sql = "SHOW CREATE TABLE " + QuoteIdentifier(dbName) + "." + QuoteIdentifier(tableName);
            var json = ExecuteSql(sql);
            if (json.code == 0)
                return true;
            return false;
        }

        #endregion
        /// <summary>
        /// Nothing in this class sets IsConnected or CurrentConnectionConfig; they keep whatever
        /// callers assign.
        /// </summary>
        public bool IsConnected
        {
            get;set;
        }
        public IConnectionConfig CurrentConnectionConfig        {
            get;set;
        }

        /// <summary>
        /// Exposes the constructor's configuration through the interface type; TestConnect reads
        /// the credentials from here.
        /// </summary>
        public IConnectionConfig Configuration
        {
            get
            {
                return _TDengineConfiguration;
            }
        }

        public bool CheckElapsedHours(int elapsedHours, string retentionPolicyName = "autogen")
        {
            return true;
        }

        /// <summary>
        /// The returned value reflects only the CREATE DATABASE code. The four super tables are
        /// then created through CreateStable, which places them in the configured database, and
        /// their individual results are not returned.
        /// </summary>
        public bool CreateDatabaseIfNotExist(string name)
        {

            var sql = $"CREATE DATABASE IF NOT EXISTS {QuoteIdentifier(name)}";
            var json = ExecuteSql(sql);
            CreateSuperTableIfNotExist(name);
            return (json.code == 0);
        }
        /// <summary>
        /// 创建超级表.
        /// </summary>
        private void CreateSuperTableIfNotExist(string name)
        {
            //基本字段结构很确定，都是String
            var tablefields = new Dictionary<string, Dictionary<string, object>>()
            {
                {"Name",new Dictionary<string,object>(){ { "type","String" },{"length",100 } } },
                { "ParentPath", new Dictionary<string, object>() { { "type", "String" }, { "length", 200 } } }
            };
            // Produces TagRecord_INT, TagRecord_BOOL, TagRecord_STR and TagRecord_FLOAT; the final
            // else gives _FLOAT, and any other suffix, a Double value column.
            foreach (var type in tdengineDataType)
            {
                //没有测值类型 分超级表
                var stablename = queryType[0] + type;
                var Values = new Dictionary<string, Dictionary<string, object>>();
                if (type== "_INT")
                {
                    Values.Add("Value", new Dictionary<string, object>() { { "type", "Long" } });
                }
                else if (type == "_BOOL")
                {
                    Values.Add("Value", new Dictionary<string, object>() { { "type", "Boolean" } });
                }
                else if (type == "_STR")
                {
                    Values.Add("Value", new Dictionary<string, object>() { { "type", "String" }, { "length", 1024 } });
                }
                else
                {
                    Values.Add("Value", new Dictionary<string, object>() { { "type", "Double" } });
                }
                //都有状态质量戳
                Values.Add("QualityStamp", new Dictionary<string, object>() { { "type", "Integer" } });
                // tablefields is passed as the tags argument, so Name and ParentPath become tags
                // while Value and QualityStamp are the columns; a false result is ignored.
                CreateStable(stablename,Values, tablefields);
            }
        }




        /// <summary>
        /// Groups points by Measurement and inserts only groups whose name contains one of the four
        /// suffixes; other groups are skipped without error. For example, "TagRecord_FLOAT" is
        /// inserted and "Events" is dropped. Because the test is Contains, a name such as
        /// "X_INTERVAL" also matches "_INT".
        /// </summary>
        public bool InsertPoints(IEnumerable<Point> points, string retentionPolicy = null)
        {
            var insertTasks = new List<Task>();
            
            var points1 = points.GroupBy(u => u.Measurement).ToList();
            foreach (var item in points1)//根据表分组批量插入
            {
                //首先看是哪个表的数据插入
                bool isInsert = false;
                foreach (var dp in tdengineDataType)
                {
                    if (item.Key.Contains(dp))
                    {
                        isInsert = true;
                        break;
                    }
                }
                if (isInsert)
                {
                    string tableName = item.Key;
                    //然后批量插入到数据到表中
                    var points2 = item.ToList();
                    // BatchInsertOri has already started its requests, so batches for every
                    // measurement run concurrently before the wait below.
                    var tasks = BatchInsertOri(tableName, points2);
                    insertTasks.AddRange(tasks);
                }
            }
            // Blocks until every batch finishes; a failed statement surfaces as an
            // AggregateException from WaitAll instead of a false return.
            Task.WaitAll(insertTasks.ToArray());
            return true;
        }

        /// <summary>
        /// Turns each point into one VALUES row of the form ('subtable',field values…,tag values…)
        /// and flushes a statement every batchSize rows, returning the started tasks. The column
        /// lists fName and tagName are rebuilt per point and used at flush time, so every point in
        /// a measurement must have the same field and tag keys in the same order.
        /// </summary>
        private List<Task> BatchInsertOri(string measurement, IList<Point> points)
        {
            var list = new List<Task>();
            StringBuilder sb = new StringBuilder(256);
            StringBuilder values = new StringBuilder(256);
            StringBuilder valuesTemp = new StringBuilder(256);
            StringBuilder tag = new StringBuilder(128);
            StringBuilder tagName = new StringBuilder(128);
            StringBuilder tagtt = new StringBuilder(128);
            StringBuilder fName = new StringBuilder(256);
            StringBuilder fValue = new StringBuilder(256);

            for (int i = 0; i < points.Count(); i++)
            {
                valuesTemp.Clear();
                tag.Clear();
                tagName.Clear();
                tagtt.Clear();
                fName.Clear();
                fValue.Clear();

                var p = points[i];
                //tag
                var tags = p.Tags;
                // The subtable name is ParentPath with dots replaced by underscores, then "_" and
                // Name; for example ParentPath "Plant.Line1" with Name "Temp" gives
                // "Plant_Line1_Temp". Both tag keys are required, and a missing one throws
                // KeyNotFoundException.
                tag.Append(tags["ParentPath"].Replace(".", "_"));
                tag.Append("_");
                tag.Append(tags["Name"]);
                foreach (var item in tags)
                {
                    var key = item.Key;
                    tagName.Append("`" + item.Key + "`");
                    tagName.Append(',');
                    tagtt.Append('\'');
                    // Tag values are written raw apart from escaping, so the stored ParentPath
                    // keeps its dots, which is what GetStuff later matches against.
                    tagtt.Append(EscapeSqlLiteral(tags[key]));
                    tagtt.Append("',");
                }
                // Each loop appends a trailing comma; trimming one character removes it. The guard
                // keeps an empty tag set from going negative.
                if(tagName.Length>0) tagName.Length -= 1;
                if (tagtt.Length > 0) tagtt.Length -= 1;
                //field&time
                var fields = p.Fields;
                // A missing time field is filled from Timestamp, or from DateTime.Now when
                // Timestamp is null, converted with UtilConvert.ToUnixTime. This adds the key to
                // the caller's Fields dictionary.
                if (!fields.ContainsKey("time"))
                {
                    long time;
                    if (p.Timestamp != null)
                    {
                        time = UtilConvert.ToUnixTime((DateTime)p.Timestamp);
                    }
                    else
                    {
                        time = UtilConvert.ToUnixTime(DateTime.Now);
                    }
                    fields.Add("time", time);
                }

                foreach (var item in fields)
                {
                    fName.Append("`" + item.Key + "`");
                    fName.Append(',');
                    // Strings are quoted and escaped, DateTime values are quoted after ToTs, and
                    // all other values are appended through their default string form.
                    if (item.Value is string)
                    {
                        fValue.Append($"'{EscapeSqlLiteral((string)item.Value)}'");
                    }
                    else
                    {
                        object value = item.Value;

                        if (value is DateTime)
                        {
                            var date = (DateTime)value;
                            fValue.Append($"'{date.ToTs()}'");
                        }
                        else
                        {
                            fValue.Append(item.Value);
                        }
                    }
                    fValue.Append(',');
                }
                if (fName.Length > 0) fName.Length -= 1;
                if (fValue.Length > 0) fValue.Length -= 1;
                //拼接完整的sql
                valuesTemp.Append("('");
                // The second Replace also turns dots in Name into underscores, and the name is
                // escaped because it sits inside quotes.
                valuesTemp.Append(EscapeSqlLiteral(tag.ToString().Replace(".", "_")));
                valuesTemp.Append("',");
                valuesTemp.Append(fValue.ToString());
                valuesTemp.Append(',');
                valuesTemp.Append(tagtt.ToString());
                valuesTemp.Append(')');
                valuesTemp.Append(",");
                values.Append(valuesTemp.ToString());
                // The condition is true after rows 4999, 9999 and so on, so each full batch holds
                // exactly batchSize rows.
                if (i % batchSize == batchSize - 1)
                {
                    //去掉最后一个逗号
                    if (values.Length > 0) values.Length -= 1;
                    // The statement inserts through the super table, listing tbname first and then
                    // the field and tag columns, to match the row layout built above.
                    sb.Append("insert into ");
                    sb.Append("`" + _TDengineConfiguration.DatabaseName + "`." + "`" + measurement + "`");
                    sb.Append("(tbname,");
                    sb.Append(fName.ToString());
                    sb.Append(',');
                    sb.Append(tagName.ToString());
                    sb.Append(") values ");
                    sb.Append(values.ToString());
                    // The request starts immediately; the task is collected and awaited by
                    // InsertPoints. Clearing sb and values starts the next batch from empty.
                    list.Add(ExecuteSqlAsync(sb.ToString()));
                    sb.Clear();
                    values.Clear();
                }
            }
            //去掉最后一个逗号
            if (values.Length != 0)
            {
                if (values.Length > 0) values.Length -= 1;
                sb.Append("insert into ");
                sb.Append("`" + _TDengineConfiguration.DatabaseName + "`." + "`" + measurement + "`");
                sb.Append("(tbname,");
                sb.Append(fName.ToString());
                sb.Append(',');
                sb.Append(tagName.ToString());
                sb.Append(") values ");
                sb.Append(values.ToString());
                list.Add(ExecuteSqlAsync(sb.ToString()));
                sb.Clear();
            }

            return list;
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped; in the reverse order, the backslash
        /// added before a quote would itself be doubled. For example O'B\x becomes O\'B\\x. A null
        /// input returns null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value?.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// Any name containing a backtick throws ArgumentException; other names are wrapped in
        /// backticks, and a null name yields an empty pair of backticks.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            if (name != null && name.IndexOf('`') >= 0)
            {
                throw new ArgumentException("标识符中不能包含反引号: " + name, nameof(name));
            }
            return "`" + name + "`";
        }


        /// <summary>
        /// Both bounds are moved forward 8 hours before being written into SQL, so 00:00 becomes
        /// 08:00. An empty path list makes the builder return null, and the loop then runs over an
        /// empty list, giving 0.
        /// </summary>
        public Task<long> Count(List<string> objectPaths, DateTime startTime, DateTime endTime, string rpName = "autogen")
        {
            var searchStart = startTime.AddHours(8);
            var stopTime = endTime.AddHours(8);
            List<string> querys = ConditionsToCountSql(objectPaths, searchStart, stopTime, "autogen");
            var tasks = new List<Task>();
            long totalCount = 0;

            foreach (var query in querys ?? new List<string>())
            {
                var task = Task.Run(async () =>
                {
                    var result = await ExecuteSqlAsync(query);
                    // Each statement is a single count(*), so its only cell is at data[0][0].
                    var resultCount = (long)result.data[0][0];
                    // 使用 Interlocked.Add 保证线程安全
                    Interlocked.Add(ref totalCount, resultCount);
                });
                tasks.Add(task);
            }


            // 并发执行所有任务并等待完成
            Task.WaitAll(tasks.ToArray());           

            return Task.FromResult(totalCount);
        }

        /// <summary>
        /// Sends the four per-suffix SELECTs concurrently, and each produces one Serie through
        /// MultipleQuery. ConcurrentBag collects results from parallel tasks, so the order of the
        /// returned series is not fixed. A failing query, for example one against a missing table,
        /// makes WaitAll throw an AggregateException.
        /// </summary>
        public Task<List<Serie>> QueryToSerieAsync(List<string> objectPaths, DateTime startTime, DateTime endTime, bool? isDesc, int maxCount, int offset = 0, string rpName = "autogen")
        {
            var searchStart = startTime.AddHours(8);
            var stopTime = endTime.AddHours(8);
            List<string> querys = ConditionsToSql(objectPaths, searchStart, stopTime, isDesc, maxCount, offset, rpName);
            var tasks = new List<Task>();
            var series = new ConcurrentBag<Serie>();
            foreach (var sql in querys ?? new List<string>())
            {
                var task = Task.Run(async () =>
                {
                    var result = await MultipleQuery(sql);
                    Action<Serie> action = u =>
                    {
                        series.Add(u);
                    };
                    if (result?.Count > 0)
                        result.ForEach(action);
                });
                tasks.Add(task);
            }
            Task.WaitAll(tasks.ToArray());
            return Task.FromResult(series.ToList());
        }
        /// <summary>
        /// 按照表名查询
        /// </summary>
        public Task<List<Serie>> QueryToSerieAsync(string type, DateTime startTime, DateTime endTime, bool? isDesc, int maxCount, int offset = 0, string rpName = "autogen")
        {
            var searchStart = startTime.AddHours(8);
            var stopTime = endTime.AddHours(8);
            List<string> querys = ConditionsToSql(type, searchStart, stopTime, isDesc, maxCount, offset, rpName);
            var tasks = new List<Task>();
            var series = new ConcurrentBag<Serie>();
            foreach (var sql in querys)
            {
                var task = Task.Run(async () =>
                {
                    var result = await MultipleQuery(sql);
                    Action<Serie> action = u =>
                    {
                        series.Add(u);
                    };
                    if (result?.Count > 0)
                        result.ForEach(action);
                });
                tasks.Add(task);
            }
            Task.WaitAll(tasks.ToArray());
            return Task.FromResult(series.ToList());
        }
        /// <summary>
        /// Each ApiResult is serialized to a JSON string, then the whole bag is serialized again,
        /// so the result is a JSON array of JSON-encoded strings in no fixed order.
        /// </summary>
        public Task<string> QueryToStringAsync(List<string> objectPaths, DateTime startTime, DateTime endTime, bool? isDesc, int maxCount, int offset = 0, string rpName = "autogen")
        {
            var searchStart = startTime.AddHours(8);
            var stopTime = endTime.AddHours(8);
            List<string> querys = ConditionsToSql(objectPaths, searchStart, stopTime, isDesc, maxCount, offset, rpName);
            var tasks = new List<Task>();
            var result = new ConcurrentBag<string>();

            foreach (var query in querys ?? new List<string>())
            {
                var task = Task.Run(async () =>
                {
                    var re = await ExecuteSqlAsync(query);
                    result.Add(JsonConvert.SerializeObject(re));
                });
                tasks.Add(task);
            }


            // 并发执行所有任务并等待完成
            Task.WaitAll(tasks.ToArray());

            return Task.FromResult(JsonConvert.SerializeObject(result));
        }
        /// <summary>
        /// Returns null for an empty path list, which the callers replace with an empty list. limit
        /// and offset apply to each of the four tables separately, so up to 4 × maxCount rows can
        /// come back. Times are written to the second, and the range includes the start but
        /// excludes the end.
        /// </summary>
        private List<string> ConditionsToSql(List<string> objectPaths, DateTime startTime, DateTime endTime, bool? _isDesc, int maxCount, int offset, string rpName = "autogen")
        {
            // The callers have already moved the times to the server's UTC+8.
            if (objectPaths.Count == 0)
                return null;
            List<string> sqlList = new List<string>();

            string timeStr = GetOrderEnum(_isDesc);

            string sql = "";
            string keyW = "";
            string TagType = "";
            //组合where条件字段
            keyW = GetStuff(objectPaths, out TagType);
            //拼接sql语句
            string _TagType = "";
            // All four statements share one WHERE clause and one prefix, chosen by GetStuff from
            // the first path.
            for (int i = 0; i < 4; i++)
            {
                _TagType = TagType + tdengineDataType[i];
                sql = $@"select * from `{_TDengineConfiguration.DatabaseName}`.`{_TagType}` where time >='{startTime.ToString("yyyy-MM-dd HH:mm:ss")}' and time< '{endTime.ToString("yyyy-MM-dd HH:mm:ss")}' and({keyW})"
                      + $"order by time {timeStr} limit {maxCount} offset {offset};";
                sqlList.Add(sql);              
            }
            return sqlList;

        }
        /// <summary>
        /// 按照表名查询
        /// </summary>
        private List<string> ConditionsToSql(string tableName, DateTime startTime, DateTime endTime, bool? _isDesc, int maxCount, int offset = 0, string rpName = "autogen")
        {
            // The callers have already moved the times to the server's UTC+8.
            List<string> sqlList = new List<string>();

            string timeStr = GetOrderEnum(_isDesc);

            string sql = "";
            string TagType = tableName;
            //拼接sql语句
            string _TagType = "";
            for (int i = 0; i < 4; i++)
            {
                _TagType = TagType + tdengineDataType[i];
                sql = $@"select * from {QuoteIdentifier(_TDengineConfiguration.DatabaseName)}.{QuoteIdentifier(_TagType)} where time >='{startTime.ToString("yyyy-MM-dd HH:mm:ss")}' and time< '{endTime.ToString("yyyy-MM-dd HH:mm:ss")}'"
                      + $"order by time {timeStr} limit {maxCount} offset {offset};";
                sqlList.Add(sql);
            }
            return sqlList;

        }

        /// <summary>
        /// Convert.ToBoolean returns false for a null value, so null and false both give ascending
        /// order.
        /// </summary>
        private string GetOrderEnum(bool? _isDesc)
        {
            string timeStr = "Asc";
            if (Convert.ToBoolean(_isDesc))
            {
                timeStr = "Desc";
            }
            else
            {
                timeStr = "Asc";
            }

            return timeStr;
        }
        /// <summary>
        /// 多条查询
        /// </summary>
        public async Task<List<Serie>> MultipleQuery(string query)
        {
            List<Serie> Series = new List<Serie>();
            var json = await ExecuteSqlAsync(query);
            Serie serie = new Serie();
            serie.Values = json.data;
            serie.Columns = json.column_meta.Select(u => u[0].ToString()).ToArray();
            Series.Add(serie);
            return Series;
        }


        /// <summary>
        /// Same table selection and WHERE clause as ConditionsToSql, but with count(*) and without
        /// ordering or paging.
        /// </summary>
        private List<string> ConditionsToCountSql(List<string> objectPaths, DateTime startTime, DateTime endTime, string rpName = "autogen")
        {

            // The callers have already moved the times to the server's UTC+8.
            if (objectPaths.Count == 0)
                return null;
            List<string> sqlList = new List<string>();
            string sql = "";
            string keyW = "";
            string TagType = "";
            //组合where条件字段
            keyW = GetStuff(objectPaths, out TagType);
            //拼接sql语句
            string _TagType = "";
            for (int i = 0; i < 4; i++)
            {
                _TagType = TagType + tdengineDataType[i];
                sql = $@"select count(*) from `{_TDengineConfiguration.DatabaseName}`.`{_TagType}` where time >='{startTime.ToString("yyyy-MM-dd HH:mm:ss")}' and time< '{endTime.ToString("yyyy-MM-dd HH:mm:ss")}' and({keyW});";


                sqlList.Add(sql);
            }
            return sqlList;
        }

        /// <summary>
        /// Splits each path at its last dot into Name and ParentPath and ORs one condition per
        /// path. For example, "IO.Line1.Temp" gives (`Name`='Temp' and `ParentPath`='IO.Line1'). A
        /// path without a dot uses the whole path for both.
        /// </summary>
        private string GetStuff(List<string> objectPaths, out string TagType)
        {
            string keyW = null;
            TagType = null;
            for (int i = 0; i < objectPaths.Count; i++)
            {
                string op = objectPaths[i];
                string key1 = op.Split('.').Last();//获取最后一个xx.xx.xx结尾为key1
                string key2 = op.Contains('.') ? op.Substring(0, op.LastIndexOf('.')) : op;//xx.xx.xx去除.key1的值
                if (i == 0)
                {
                    keyW = keyW + "(`Name`='" + EscapeSqlLiteral(key1) + "' and `ParentPath`='" + EscapeSqlLiteral(key2) + "')";
                    // The table prefix comes only from the first path, so later paths are searched
                    // in the same prefix's tables.
                    TagType = GetTagType(op);
                }
                else
                    keyW = keyW + "or(`Name`='" + EscapeSqlLiteral(key1) + "' and `ParentPath`='" + EscapeSqlLiteral(key2) + "')";
            }

            return keyW;
        }

        /// <summary>
        /// Compares the first dot-separated segment case-insensitively after trimming. For example,
        /// "Tag.A.B" and " io.X" give TagRecord, "Dev.A" gives Alarm, and an empty path gives
        /// Alarm.
        /// </summary>
        private string GetTagType(string fullName)
        {
            string tbName = "";
            //获取点位全路径第一个值 Name IO.xx.xx.x.xx Tag.xx.xx.xx.xx
            string FirstName = fullName.Split('.').FirstOrDefault();
            if (FirstName.Trim().ToLower().Equals("io") || FirstName.Trim().ToLower().Equals("tag"))
            {
                tbName = queryType[0];
            }
            else
            {
                tbName = queryType[1];
            }
            return tbName;
        }

        public bool CreateDatabaseWithElapsedHours(string dbName, int hours)
        {
            throw new NotImplementedException();
        }

        public bool CreateOrUpdateQueryRule(QueryRuleConfig queryRule, out string errorReason)
        {
            throw new NotImplementedException();
        }

        public void CreateOrUpdateQueryRules(List<QueryRuleConfig> queryRule)
        {
            throw new NotImplementedException();
        }

        public bool CreateOrUpdateRetentionPolicy(RetentionPolicyConfig policy)
        {
            throw new NotImplementedException();
        }

        public void CreateOrUpdateRetentionPolicys(List<RetentionPolicyConfig> policys)
        {
            throw new NotImplementedException();
        }

        public void DeleteOldShards()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// After disposal, any further request from this instance fails because the HttpClient is
        /// gone.
        /// </summary>
        public void Dispose()
        {
            _httpClient?.Dispose();
        }

        public bool DropDatabase(string name)
        {
            throw new NotImplementedException();
        }

        public bool DropMeasurement(string dbName, string measurement)
        {
            return true;
        }

        public string GetDataDirLocation()
        {
            return null;
        }

        public bool Insert<T>(T insertObj, string retentionPolicy = null)
        {
            throw new NotImplementedException();
        }

        public bool InsertRange<T>(T[] insertObjs, string tableName = null, string retentionPolicy = null)
        {
            throw new NotImplementedException();
        }

        public bool InsertWithSettings<T>(T insertObj, string tableName = null, string retentionPolicy = null)
        {
            throw new NotImplementedException();
        }

        public List<T> Query<T>(string sql, params SugarParameter[] parameters)
        {
            throw new NotImplementedException();
        }

        public List<T> Query<T>(string query) where T : class, new()
        {
            throw new NotImplementedException();
        }

        public string Query(string query)
        {
            throw new NotImplementedException();
        }

        public Task<List<Serie>> QueryInterval(List<string> objectPaths, DateTime startTime, DateTime endTime, uint aggregate, uint interval, uint timeUnit, bool? isDesc, int maxCount, string rpName = "autogen")
        {
            throw new NotImplementedException();
        }

        public T QuerySingle<T>(string sql, params SugarParameter[] parameters)
        {
            throw new NotImplementedException();
        }

        public List<string> ShowColumns(string dbName, string tableName)
        {
            throw new NotImplementedException();
        }

        public List<string> ShowDatabases()
        {
            throw new NotImplementedException();
        }

        public List<string> ShowDatabases(string query)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, Dictionary<string, ZALVIRIO.SCADA.DataHelper.Entities.ColumnDataType>> ShowFieldKeys(string dbName, string tableName, string rpName)
        {
            throw new NotImplementedException();
        }

        public List<string> ShowMeasurements(string dbName)
        {
            throw new NotImplementedException();
        }

        public List<string> ShowTables(string dbName, bool isCache = true)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, List<string>> ShowTagKeys(string dbName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A successful Login also replaces Token and the Authorization header as a side effect.
        /// Any exception, including an HTTP error status, is reported through errorReason as its
        /// message.
        /// </summary>
        public bool TestConnect(out string errorReason)
        {
            errorReason = "";
            try
            {
                Login(Configuration.UserName, Configuration.Password);
                return true;
            }
            catch (Exception ex)
            {
                errorReason = ex.Message;
                return false;
            }
        }

        public int Update<T>()
        {
            throw new NotImplementedException();
        }

        public int Update<T>(T[] UpdateObjs)
        {
            throw new NotImplementedException();
        }
    } 
}
