/*
 * Plain settings holders. ConnectionStrBase carries the provider type names, database type, login
 * mode and table name for a connection. CustConfig holds the server, database, credentials,
 * timeout, port and table space used to open that connection.
 */
using ZALVIRIO.SCADA.Database.Interfaces;

namespace ZALVIRIO.SCADA.Database
{
    public class ConnectionStrBase : IConnectionStr
    {
        public string ClientProviderString { get; set; }
        public string ConfigProviderString { get; set; }
        public string LogProviderString { get; set; }
        public string DbType { get; set; }
        public CustConfig ConnectionConfig { get; set; }
        public LoginMode LoginMode { get; set; }
        public string TableName { get; set; }

    }
    public class CustConfig : IConnectionConfig
    {
        public Enum.DbTypeBase DbType { get; set; }

        public bool IsAutoCloseConnection { get; set; }

        public bool IsShardSameThread { get; set; }

        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public int Timeout { get; set; }

        public bool IsAdmin { get; set; }

        public string TableSpace { get; set; }

        public int PortNo { get; set; }

        /// <summary>
        /// Returns false for any argument, so two CustConfig instances do not compare equal through
        /// IConnectionConfig.
        /// </summary>
        public bool Equals(IConnectionConfig other)
        {
            return false;
        }

        public bool IsLoaclService()
        {
            return false;
        }
    }
}
