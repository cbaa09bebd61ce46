using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.DataHelper.Utilities.InfluxDB;
using ZALVIRIO.SCADA.InfluxDB.Configuration;
using ZALVIRIO.SCADA.InfluxDB.Entities;
using ZALVIRIO.SCADA.InfluxDB.Utilities;
using DataBase = ZALVIRIO.SCADA.InfluxDB.Entities.Database;

namespace ZALVIRIO.SCADA.InfluxDB
{
    /// <summary>
    /// The HTTP side of InfluxDbClient: InfluxDB 1.x's /ping, /query (InfluxQL, GET or form POST)
    /// and /write (line protocol). Credentials go as u/p parameters when a user name is set. Every
    /// response passes the error handlers before it is returned.
    /// </summary>
    public class InfluxDbClientProxy : IDisposable
    {
        private readonly InfluxDbConnectionConfig _config;
        private readonly IDbLog _log;
        private readonly IEnumerable<ApiResponseErrorHandlingDelegate> _handlers;
        private readonly HttpClient _httpClient;
        private readonly Formatter _formatter = new Formatter();

        public InfluxDbClientProxy(InfluxDbConnectionConfig config, IDbLog log, IEnumerable<ApiResponseErrorHandlingDelegate> handlers)
        {
            _config = config;
            _log = log;
            _handlers = handlers ?? Enumerable.Empty<ApiResponseErrorHandlingDelegate>();
            _httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(config.Timeout > 0 ? config.Timeout : 15) };
        }

        public Formatter GetFormatter()
        {
            return _formatter;
        }

        public InfluxDbApiResponse Ping()
        {
            var response = _httpClient.GetAsync(Url("ping", null, false)).GetAwaiter().GetResult();
            var version = response.Headers.TryGetValues("X-Influxdb-Version", out var values) ? values.FirstOrDefault() : null;
            return Handle(new InfluxDbApiResponse(response.StatusCode, version ?? response.Content.ReadAsStringAsync().GetAwaiter().GetResult()));
        }

        public InfluxDbApiResponse Query(string dbName, string query)
        {
            var parameters = new Dictionary<string, string> { { "q", query } };
            if (!string.IsNullOrEmpty(dbName)) parameters["db"] = dbName;
            return Send(() => _httpClient.GetAsync(Url("query", parameters))).GetAwaiter().GetResult();
        }

        public InfluxDbApiResponse QueryWithPost(string dbName, params string[] queries)
        {
            return QueryWithPostAsync(dbName, queries).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Several statements go in one request, separated by ';', each with its own result.
        /// </summary>
        public Task<InfluxDbApiResponse> QueryWithPostAsync(string dbName, params string[] queries)
        {
            var form = new Dictionary<string, string> { { "q", string.Join(";", queries) } };
            if (!string.IsNullOrEmpty(dbName)) form["db"] = dbName;
            return Send(() => _httpClient.PostAsync(Url("query", null), new FormUrlEncodedContent(form)));
        }

        public InfluxDbApiResponse Write(WriteRequest request, string precision)
        {
            return WriteAsync(request, precision).GetAwaiter().GetResult();
        }

        public Task<InfluxDbApiResponse> WriteAsync(WriteRequest request, string precision)
        {
            var parameters = new Dictionary<string, string> { { "db", request.Database }, { "precision", precision } };
            if (!string.IsNullOrEmpty(request.RetentionPolicy)) parameters["rp"] = request.RetentionPolicy;
            return Send(() => _httpClient.PostAsync(Url("write", parameters), new StringContent(request.GetLines(), Encoding.UTF8, "text/plain")));
        }

        public InfluxDbApiResponse CreateDatabase(DataBase database)
        {
            return QueryWithPost(null, $"CREATE DATABASE {Measurement.Quote(database.Name)}");
        }

        public InfluxDbApiResponse CreateDatabaseWithElapsedHours(DataBase database, int hours)
        {
            return QueryWithPost(null, $"CREATE DATABASE {Measurement.Quote(database.Name)} WITH DURATION {hours}h");
        }

        public InfluxDbApiResponse DropDatabase(string name)
        {
            return QueryWithPost(null, $"DROP DATABASE {Measurement.Quote(name)}");
        }

        public InfluxDbApiResponse ShowDatabases()
        {
            return Query(null, "SHOW DATABASES");
        }

        public InfluxDbApiResponse ShowRetentionPolicies(DataBase database)
        {
            return Query(null, $"SHOW RETENTION POLICIES ON {Measurement.Quote(database.Name)}");
        }

        public InfluxDbApiResponse CreateRetentionPolicy(string dbName, RetentionPolicy policy)
        {
            return QueryWithPost(null, $"CREATE RETENTION POLICY {Measurement.Quote(policy.Name)} ON {Measurement.Quote(dbName)}{PolicyClauses(policy)}");
        }

        public InfluxDbApiResponse AlterRetentionPolicy(string dbName, RetentionPolicy policy)
        {
            return QueryWithPost(null, $"ALTER RETENTION POLICY {Measurement.Quote(policy.Name)} ON {Measurement.Quote(dbName)}{PolicyClauses(policy)}");
        }

        public InfluxDbApiResponse DropRetentionPolicy(string dbName, string policyName)
        {
            return QueryWithPost(null, $"DROP RETENTION POLICY {Measurement.Quote(policyName)} ON {Measurement.Quote(dbName)}");
        }

        public InfluxDbApiResponse ShowShards()
        {
            return Query(null, "SHOW SHARDS");
        }

        public InfluxDbApiResponse DropShard(int shardId)
        {
            return QueryWithPost(null, Shard.DropShard(shardId));
        }

        /// <summary>
        /// InfluxDB cannot rename: the target is created, every measurement copied into it with its
        /// tags, and the source dropped.
        /// </summary>
        public InfluxDbApiResponse RenameDatabase(string sourceDbName, string targetDbName, string sourceRp, string targetRp)
        {
            var response = QueryWithPost(null, $"CREATE DATABASE {Measurement.Quote(targetDbName)}",
                $"SELECT * INTO {Measurement.Quote(targetDbName)}.{Measurement.Quote(targetRp)}.:MEASUREMENT FROM {Measurement.Quote(sourceDbName)}.{Measurement.Quote(sourceRp)}./.*/ GROUP BY *");
            return response.Success ? DropDatabase(sourceDbName) : response;
        }

        public InfluxDbApiResponse AuthenticateUser(User user)
        {
            var parameters = new Dictionary<string, string> { { "q", "SHOW DATABASES" }, { "u", user.Name ?? "" }, { "p", user.Password ?? "" } };
            return Send(() => _httpClient.GetAsync(Url("query", parameters, false))).GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            _httpClient.Dispose();
        }

        private static string PolicyClauses(RetentionPolicy policy)
        {
            var sb = new StringBuilder();
            sb.Append($" DURATION {policy.Duration} REPLICATION {(policy.ReplicationCopies > 0 ? policy.ReplicationCopies : 1)}");
            if (!string.IsNullOrEmpty(policy.ShardGroupDuration)) sb.Append($" SHARD DURATION {policy.ShardGroupDuration}");
            if (policy.Default) sb.Append(" DEFAULT");
            return sb.ToString();
        }

        private string Url(string path, Dictionary<string, string> parameters, bool withCredentials = true)
        {
            parameters = parameters ?? new Dictionary<string, string>();
            if (withCredentials && !string.IsNullOrEmpty(_config.UserName))
            {
                parameters["u"] = _config.UserName;
                parameters["p"] = _config.Password ?? "";
            }
            var url = _config.ServerName.TrimEnd('/') + "/" + path;
            if (parameters.Count > 0)
            {
                url += "?" + string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
            }
            return url;
        }

        private async Task<InfluxDbApiResponse> Send(Func<Task<HttpResponseMessage>> request)
        {
            using (var response = await request().ConfigureAwait(false))
            {
                var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return Handle(new InfluxDbApiResponse(response.StatusCode, body));
            }
        }

        private InfluxDbApiResponse Handle(InfluxDbApiResponse response)
        {
            foreach (var handler in _handlers)
            {
                handler(response);
            }
            return response;
        }
    }
}
