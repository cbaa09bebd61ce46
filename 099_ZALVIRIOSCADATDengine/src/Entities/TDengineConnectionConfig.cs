/*
 * Holds connection settings for a database server and derives an HTTP endpoint from the server
 * name whenever that name is assigned. Setting ServerName parses the text as a URI and rewrites a
 * tcp scheme to http, storing the result in EndpointBaseUri, which IsLoaclService then checks for
 * a localhost host. BuildHttpClient hands out one HttpClient per server name from a process-wide
 * static dictionary, so instances with the same ServerName share a client and the timeout of
 * whichever instance created it first. Equals compares server, database, credentials and the two
 * flags, but not DbType or Timeout.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Database.Enum;
using ZALVIRIO.SCADA.Database.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Net.Http.Headers;

namespace ZALVIRIO.SCADA.TDengine.Entities
{
    public class TDengineConnectionConfig : IConnectionConfig
    {
        /// <summary>
        /// Static and keyed by the raw ServerName text, so clients outlive any single config
        /// instance and are shared across all of them.
        /// </summary>
        public static ConcurrentDictionary<string, HttpClient> HttpClients = new();
        
        public DbTypeBase DbType { get; set; }
        public bool IsAutoCloseConnection { get; set; }
        
        public bool IsShardSameThread { get; set; }


        [JsonIgnore]
        public Uri EndpointBaseUri { get; set; }

        string _serverName;
        public string ServerName
        {
            get
            {
                return _serverName;
            }
            set
            {
                if (value != null)
                {
                    // When parsing fails, result is null, UriBuilder throws, and SanitizeEndpoint
                    // returns null, so EndpointBaseUri becomes null while _serverName still keeps
                    // the text.
                    Uri.TryCreate(value, UriKind.RelativeOrAbsolute, out Uri result);
                    EndpointBaseUri = SanitizeEndpoint(result, false);
                }
                _serverName = value;
            }
        }

        public string DatabaseName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }


        /// <summary>
        /// Read only when BuildHttpClient creates a new client; a value of zero or less falls back
        /// to 15 seconds there.
        /// </summary>
        private int _timeout = 15;
        public int Timeout
        {
            get => _timeout;
            set
            {
                if (_timeout != value)
                {
                    _timeout = value;
                }
            }
        }


        public TDengineConnectionConfig() {
            // Going through the ServerName setter also fills EndpointBaseUri.
            ServerName=@"http://localhost:8086";
        }
        public TDengineConnectionConfig(DbTypeBase dbType, string serverName, string databaseName, string userName, string password, int? timeout,bool isAutoCloseConnection,bool isShardSameThread)
        {
            this.DbType = dbType;
            this.IsAutoCloseConnection = isAutoCloseConnection;
            this.IsShardSameThread = isShardSameThread;
            ServerName = serverName;
            UserName = userName;
            DatabaseName = databaseName;
            Password = password;
        }

        /// <summary>
        /// Authentication counts as enabled only when a user name is set; the password is not
        /// checked.
        /// </summary>
        public bool IsAuth()
        {
            return !string.IsNullOrEmpty(UserName);
        }



        private static Uri SanitizeEndpoint(Uri endpoint, bool isTls)
        {
            try
            {
                UriBuilder builder = new(endpoint);

                // If only the scheme provided, swap in the default path and port
                if (isTls)
                {
                    builder.Scheme = "https";
                }
                // Use our transport if only tcp:// was specified
                else if (builder.Scheme.Equals("tcp", StringComparison.CurrentCultureIgnoreCase))
                {
                    builder.Scheme = "http";
                }

                return builder.Uri;
            }
            catch (Exception)
            {
                // Any failure while building the URI yields null instead of an exception.
                return null;
            }
        }

        internal HttpClient BuildHttpClient()
        {
            // A cached client is returned as-is, even if this instance has a different Timeout.
            if (HttpClients.ContainsKey(this.ServerName) && HttpClients[this.ServerName] != null)
            {
                return HttpClients[this.ServerName];
            }
            else
            {
                int timeout = this.Timeout;
                if (timeout <= 0)
                {
                    timeout = 15;
                }
                HttpClient client = new HttpClient()
                {
                    Timeout = TimeSpan.FromSeconds(timeout)
                };
                // If another thread stored a client first, the update delegate keeps that stored
                // one, while this call still returns the client it just built.
                HttpClients.AddOrUpdate(this.ServerName, client, (key, value) => { return value; });
                return client;
            }
        }

        public bool Equals(IConnectionConfig ?other)
        {
            // Dereferences other directly, so a null argument throws instead of returning false.
            if(ServerName == other.ServerName && DatabaseName == other.DatabaseName && UserName==other.UserName && Password==other.Password && IsAutoCloseConnection==other.IsAutoCloseConnection && IsShardSameThread==other.IsShardSameThread)
            {
                return true;
            }

            return false;
        }

        public bool IsLoaclService()
        {
            // Needs EndpointBaseUri to be set; if parsing the server name failed, reading Host
            // throws.
            return ZALVIRIO.SCADA.DataHelper.Utilities.IPHelper.IsLocalhostIp(EndpointBaseUri.Host);
        }
    }
}
