// Stand-in for a TDengine server's REST endpoint (taosAdapter), for the TDengine client (099):
// an HttpListener on the given host and port (Program.cs starts it) that answers /rest/login/{user}/{password} with a token and runs
// the SQL the client sends to /rest/sql (header "Authorization: Taosd <token>") on tables kept in
// memory. Supported: CREATE DATABASE IF NOT EXISTS, CREATE STABLE IF NOT EXISTS (columns and
// tags), SHOW CREATE STABLE, INSERT INTO db.stable(tbname,...) VALUES (...),..., and
// SELECT * | SELECT COUNT(*) FROM db.stable [WHERE time >= '..' AND time < '..' AND
// ((`Name`='..' AND `ParentPath`='..') OR ...)] [ORDER BY time ASC|DESC] [LIMIT n [OFFSET m]].
// Time literals without zone are read in the server's zone, UTC+8; timestamps are answered in
// RFC 3339 with that offset. Anything else is answered with a non-zero code, as the server does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;

namespace TDengine
{
    public class RestServer : IDisposable
    {
        private static readonly TimeSpan ServerZone = TimeSpan.FromHours(8);

        private class Column
        {
            public string Name;
            public string Type;
            public int Length;
        }

        private class SuperTable
        {
            public List<Column> Columns = new List<Column>();
            public List<Column> Tags = new List<Column>();
            public List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();
        }

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _user;
        private readonly string _password;
        private readonly string _token = Guid.NewGuid().ToString("N");
        private readonly object _lock = new object();
        private readonly HashSet<string> _databases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, SuperTable> _stables = new Dictionary<string, SuperTable>(StringComparer.OrdinalIgnoreCase);
        private readonly Thread _thread;

        public int Port { get; }

        /// <summary>
        /// The SQL statements received, in order.
        /// </summary>
        public List<string> Statements { get; } = new List<string>();

        public RestServer(string host, int port, string user = "root", string password = "taosdata")
        {
            Port = port;
            _user = user;
            _password = password;
            _listener.Prefixes.Add($"http://{host}:{port}/");
            _listener.Start();
            _thread = new Thread(Listen) { IsBackground = true };
            _thread.Start();
        }

        public void Dispose()
        {
            try { _listener.Stop(); _listener.Close(); } catch (Exception) { }
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            int status = 200;
            object body;
            try
            {
                var path = context.Request.Url.AbsolutePath;
                if (path.StartsWith("/rest/login/"))
                {
                    var parts = path.Substring("/rest/login/".Length).Split('/').Select(Uri.UnescapeDataString).ToArray();
                    if (parts.Length == 2 && parts[0] == _user && parts[1] == _password)
                    {
                        body = new { code = 0, desc = _token, token = _token, status = "succ" };
                    }
                    else
                    {
                        status = 401;
                        body = new { code = 3, desc = "Authentication failure" };
                    }
                }
                else if (path == "/rest/sql")
                {
                    if (context.Request.Headers["Authorization"] != "Taosd " + _token)
                    {
                        status = 401;
                        body = new { code = 3, desc = "Authentication failure" };
                    }
                    else
                    {
                        string sql;
                        using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        {
                            sql = reader.ReadToEnd();
                        }
                        lock (_lock)
                        {
                            Statements.Add(sql);
                            body = Execute(sql.Trim().TrimEnd(';').Trim());
                        }
                    }
                }
                else
                {
                    status = 404;
                    body = new { code = 404, desc = "not found" };
                }
            }
            catch (Exception ex)
            {
                body = new { code = 0x2600, desc = "syntax error: " + ex.Message };
            }
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static string Name(string quoted) => quoted.Trim().Trim('`');

        private object Ok(int rows = 0) => new { code = 0, column_meta = new[] { new object[] { "affected_rows", "INT", 4 } }, data = new[] { new object[] { rows } }, rows = 1 };

        private object Error(string desc) => new { code = 0x2662, desc };

        private object Execute(string sql)
        {
            Match m;
            if ((m = Regex.Match(sql, @"^create\s+database\s+if\s+not\s+exists\s+(\S+)$", RegexOptions.IgnoreCase)).Success)
            {
                _databases.Add(Name(m.Groups[1].Value));
                return Ok();
            }
            if ((m = Regex.Match(sql, @"^create\s+stable\s+if\s+not\s+exists\s+`?([^`.\s]+)`?\.`?([^`\s(]+)`?\s*\((.*?)\)\s*(?:TAGS\s*\((.*)\))?$", RegexOptions.IgnoreCase | RegexOptions.Singleline)).Success)
            {
                if (!_databases.Contains(m.Groups[1].Value)) return Error("Database not exist");
                var key = m.Groups[1].Value + "." + m.Groups[2].Value;
                if (!_stables.ContainsKey(key))
                {
                    _stables[key] = new SuperTable { Columns = ParseColumns(m.Groups[3].Value), Tags = ParseColumns(m.Groups[4].Value) };
                }
                return Ok();
            }
            if ((m = Regex.Match(sql, @"^show\s+create\s+stable\s+`?([^`.\s]+)`?\.`?([^`\s]+)`?$", RegexOptions.IgnoreCase)).Success)
            {
                return _stables.ContainsKey(m.Groups[1].Value + "." + m.Groups[2].Value)
                    ? new { code = 0, column_meta = new[] { new object[] { "Table", "VARCHAR", 192 } }, data = new[] { new object[] { m.Groups[2].Value } }, rows = 1 }
                    : Error("Table does not exist");
            }
            if ((m = Regex.Match(sql, @"^insert\s+into\s+`?([^`.\s]+)`?\.`?([^`\s(]+)`?\s*\((.*?)\)\s*values\s*(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline)).Success)
            {
                if (!_stables.TryGetValue(m.Groups[1].Value + "." + m.Groups[2].Value, out var stable)) return Error("Table does not exist");
                var names = m.Groups[3].Value.Split(',').Select(Name).ToList();
                var tuples = ParseTuples(m.Groups[4].Value);
                foreach (var tuple in tuples)
                {
                    if (tuple.Count != names.Count) return Error("Illegal number of columns");
                    var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    for (int i = 0; i < names.Count; i++)
                    {
                        row[names[i]] = string.Equals(names[i], "time", StringComparison.OrdinalIgnoreCase) ? ToTime(tuple[i]) : tuple[i];
                    }
                    if (!row.ContainsKey("time")) return Error("Primary timestamp column can not be null");
                    stable.Rows.Add(row);
                }
                return Ok(tuples.Count);
            }
            if ((m = Regex.Match(sql, @"^select\s+(\*|count\(\*\))\s+from\s+`?([^`.\s]+)`?\.`?([^`\s]+)`?(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline)).Success)
            {
                if (!_stables.TryGetValue(m.Groups[2].Value + "." + m.Groups[3].Value, out var stable)) return Error("Table does not exist");
                return Select(stable, m.Groups[1].Value != "*", m.Groups[4].Value);
            }
            return Error("statement not supported by the stand-in");
        }

        private object Select(SuperTable stable, bool count, string rest)
        {
            IEnumerable<Dictionary<string, object>> rows = stable.Rows;
            var lower = Regex.Match(rest, @"time\s*>=\s*'([^']*)'", RegexOptions.IgnoreCase);
            if (lower.Success) { var t = ToTime(lower.Groups[1].Value); rows = rows.Where(r => (DateTimeOffset)r["time"] >= t); }
            var upper = Regex.Match(rest, @"time\s*<\s*'([^']*)'", RegexOptions.IgnoreCase);
            if (upper.Success) { var t = ToTime(upper.Groups[1].Value); rows = rows.Where(r => (DateTimeOffset)r["time"] < t); }
            var pairs = Regex.Matches(rest, @"\(\s*`Name`\s*=\s*'((?:[^'\\]|\\.)*)'\s+and\s+`ParentPath`\s*=\s*'((?:[^'\\]|\\.)*)'\s*\)", RegexOptions.IgnoreCase)
                .Cast<Match>().Select(p => (Name: Unescape(p.Groups[1].Value), Parent: Unescape(p.Groups[2].Value))).ToList();
            if (pairs.Count > 0)
            {
                rows = rows.Where(r => pairs.Any(p => Equals(r.GetValueOrDefault("Name"), p.Name) && Equals(r.GetValueOrDefault("ParentPath"), p.Parent)));
            }
            if (count)
            {
                return new { code = 0, column_meta = new[] { new object[] { "count(*)", "BIGINT", 8 } }, data = new[] { new object[] { (long)rows.Count() } }, rows = 1 };
            }
            rows = Regex.IsMatch(rest, @"order\s+by\s+time\s+desc", RegexOptions.IgnoreCase)
                ? rows.OrderByDescending(r => (DateTimeOffset)r["time"])
                : rows.OrderBy(r => (DateTimeOffset)r["time"]);
            var limit = Regex.Match(rest, @"limit\s+(\d+)(?:\s+offset\s+(\d+))?", RegexOptions.IgnoreCase);
            if (limit.Success)
            {
                rows = rows.Skip(limit.Groups[2].Success ? int.Parse(limit.Groups[2].Value) : 0).Take(int.Parse(limit.Groups[1].Value));
            }
            var columns = stable.Columns.Concat(stable.Tags).ToList();
            var data = rows.Select(r => columns.Select(c => c.Type == "TIMESTAMP"
                    ? ((DateTimeOffset)r[c.Name]).ToOffset(ServerZone).ToString("yyyy-MM-ddTHH:mm:ss.fffzzz", CultureInfo.InvariantCulture)
                    : Convert(r.GetValueOrDefault(c.Name), c.Type)).ToArray()).ToArray();
            return new { code = 0, column_meta = columns.Select(c => new object[] { c.Name, c.Type, c.Length }).ToArray(), data, rows = data.Length };
        }

        private static object Convert(object value, string type)
        {
            if (value == null) return null;
            switch (type)
            {
                case "BOOL": return value is bool ? value : bool.Parse(value.ToString());
                case "INT": case "BIGINT": return System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case "FLOAT": case "DOUBLE": return System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        private static List<Column> ParseColumns(string text)
        {
            var columns = new List<Column>();
            if (string.IsNullOrWhiteSpace(text)) return columns;
            foreach (Match c in Regex.Matches(text, @"`?(\w+)`?\s+(\w+)(?:\((\d+)\))?"))
            {
                var type = c.Groups[2].Value.ToUpperInvariant();
                var length = c.Groups[3].Success ? int.Parse(c.Groups[3].Value) : type == "BOOL" ? 1 : type == "INT" || type == "FLOAT" ? 4 : 8;
                columns.Add(new Column { Name = c.Groups[1].Value, Type = type == "BINARY" ? "VARCHAR" : type, Length = length });
            }
            return columns;
        }

        /// <summary>
        /// (v1,v2,...),(...) with 'quoted' strings (backslash escapes), numbers, true/false, null.
        /// </summary>
        private static List<List<object>> ParseTuples(string text)
        {
            var tuples = new List<List<object>>();
            int i = 0;
            while (i < text.Length)
            {
                if (text[i] != '(') { i++; continue; }
                i++;
                var tuple = new List<object>();
                while (true)
                {
                    while (char.IsWhiteSpace(text[i])) i++;
                    if (text[i] == '\'')
                    {
                        var sb = new StringBuilder();
                        i++;
                        while (text[i] != '\'')
                        {
                            if (text[i] == '\\') i++;
                            sb.Append(text[i++]);
                        }
                        i++;
                        tuple.Add(sb.ToString());
                    }
                    else
                    {
                        int start = i;
                        while (text[i] != ',' && text[i] != ')') i++;
                        var raw = text.Substring(start, i - start).Trim();
                        if (raw.Equals("null", StringComparison.OrdinalIgnoreCase)) tuple.Add(null);
                        else if (bool.TryParse(raw, out bool b)) tuple.Add(b);
                        else if (long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l)) tuple.Add(l);
                        else tuple.Add(double.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture));
                    }
                    while (char.IsWhiteSpace(text[i])) i++;
                    if (text[i] == ')') { i++; break; }
                    i++;
                }
                tuples.Add(tuple);
            }
            return tuples;
        }

        private static string Unescape(string text) => Regex.Replace(text, @"\\(.)", "$1");

        /// <summary>
        /// Epoch milliseconds, or a literal that is read in the server's zone unless it names one.
        /// </summary>
        private static DateTimeOffset ToTime(object value)
        {
            if (value is long ms) return DateTimeOffset.FromUnixTimeMilliseconds(ms);
            var text = value.ToString();
            if (DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var withZone) && Regex.IsMatch(text, @"(Z|[+-]\d\d:?\d\d)$"))
            {
                return withZone;
            }
            var local = DateTime.Parse(text, CultureInfo.InvariantCulture);
            return new DateTimeOffset(DateTime.SpecifyKind(local, DateTimeKind.Unspecified), ServerZone);
        }
    }
}
