/*
 * Convenience wrappers around an IDBClient. CreateDBClient turns connection strings and a
 * connection config into a client through a temporary DatabaseConfig. The listing and
 * connection-test methods forward to that client and return null or false when it is missing.
 */
using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.Database;
using ZALVIRIO.SCADA.Database.DataCache;
using ZALVIRIO.SCADA.Database.DataCache.Interface;
using ZALVIRIO.SCADA.Database.Services;
using ZALVIRIO.SCADA.DataHelper.Entities;
using ZALVIRIO.SCADA.DataHelper.Utilities.InfluxDB;
using ZALVIRIO.SCADA.DataHelper.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Concurrent;

namespace ZALVIRIO.SCADA.Database

{
    public class DatabaseHelper
    {
        public DatabaseConfig DatabaseConfig
        {
            // Lazily creates an empty DatabaseConfig on first read.
            get => _databaseConfig ?? (_databaseConfig = new DatabaseConfig());
            set => _databaseConfig = value;
        }

        public DatabaseConfig ModelDatabaseConfig
        {
            get;
            private set;
        }
        private DatabaseConfig _databaseConfig;
        private IConnectionConfig _config;

        /// <summary>
        /// The temporary config has no Log and null is passed, so the created client receives a
        /// null log even when LogProviderString is set.
        /// </summary>
        public IDBClient CreateDBClient(IConnectionStr connection, IConnectionConfig connectionConfig)
        {
            DatabaseConfig databaseConfig = new DatabaseConfig()
            {
                Config = connectionConfig,
                ClientProviderString = connection.ClientProviderString,
                ConfigProviderString = connection.ConfigProviderString,
                LogProviderString = connection.LogProviderString
            };
            return databaseConfig.CreateClient(null);
        }

        /// <summary>
        /// A null client gives null rather than an empty list.
        /// </summary>
        public static List<string> GetDatabaseList(IDBClient DBClient)
        {
            List<string> databaseList = new List<string>();
            if (DBClient == null) return null;
            return DBClient.ShowDatabases();
        }

        public List<string> GetTableList(IDBClient DBClient, string dbName)
        {
            List<string> tableList = new List<string>();
            if (DBClient == null) return null;

            return DBClient.ShowTables(dbName, true);
        }

        public List<string> GetColumnNames(IDBClient DBClient, string dbName, string tableName)
        {
            List<string> columnList = new List<string>();
            if (DBClient == null) return null;

            return DBClient.ShowColumns(dbName, tableName);
        }

        /// <summary>
        /// A null client yields false with an empty reason. An exception yields false with the
        /// exception message as the reason.
        /// </summary>
        public bool TestConnect(IDBClient DBClient,out string  errorReson)
        {
            errorReson = string.Empty;
            try
            {
                if (DBClient == null) return false;
                return DBClient.TestConnect(out errorReson);
            }
            catch (Exception ex)
            {
               errorReson= ex.Message;
            }
            return false;
        }
        /// <summary>
        /// Same result as the static GetDatabaseList, exposed on the instance.
        /// </summary>
        public List<string> GetDatabases(IDBClient DBClient)
        {
            List<string> databaseList = new List<string>();
            if (DBClient == null) return null;
            return DBClient.ShowDatabases();
        }
    }
}
