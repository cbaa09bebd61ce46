using System;
using ZALVIRIO.SCADA.Database.Enum;

namespace ZALVIRIO.SCADA.Database.Interfaces
{
    /// <summary>
    /// Connection settings of one database, read from the "Config" object of a DatabaseConfig
    /// into the type ConfigProviderString names.
    /// </summary>
    public interface IConnectionConfig : IEquatable<IConnectionConfig>
    {
        DbTypeBase DbType { get; set; }
        bool IsAutoCloseConnection { get; set; }
        bool IsShardSameThread { get; set; }
        string ServerName { get; set; }
        string DatabaseName { get; set; }
        string UserName { get; set; }
        string Password { get; set; }
        int Timeout { get; set; }

        /// <summary>
        /// True when the server runs on this machine, so its disk use can be watched.
        /// </summary>
        bool IsLoaclService();
    }
}
