using System;
using ZALVIRIO.SCADA.Database.Enum;
using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.DataHelper.Utilities;

namespace ZALVIRIO.SCADA.InfluxDB.Configuration
{
    /// <summary>
    /// Where an InfluxDB 1.x server is and how to log in: ServerName is its base URL, e.g.
    /// http://127.0.0.1:8086; Timeout is in seconds. Empty UserName means no credentials are sent.
    /// </summary>
    public class InfluxDbConnectionConfig : IConnectionConfig
    {
        public DbTypeBase DbType { get; set; }
        public bool IsAutoCloseConnection { get; set; }
        public bool IsShardSameThread { get; set; }
        public string ServerName { get; set; } = "http://127.0.0.1:8086";
        public string DatabaseName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public int Timeout { get; set; } = 15;

        public bool Equals(IConnectionConfig other)
        {
            return other != null && ServerName == other.ServerName && DatabaseName == other.DatabaseName
                && UserName == other.UserName && Password == other.Password;
        }

        public bool IsLoaclService()
        {
            return Uri.TryCreate(ServerName, UriKind.Absolute, out Uri uri) && IPHelper.IsLocalhostIp(uri.Host);
        }
    }
}
