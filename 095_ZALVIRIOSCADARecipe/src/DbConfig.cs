/*
 * Carries server, database, user name and password settings for IDbConfig as plain settable
 * properties.
 */
using ZALVIRIO.SCADA.Helper.Utility;

namespace ZALVIRIO.SCADA.Recipe
{
    public class DbConfig : IDbConfig
    {
        public string ServerName { get; set; }
        public string DbName { get; set; }
        public string Username { get; set; }
        public string Psw { get; set; }
    }
}
