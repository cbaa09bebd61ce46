using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Database;
using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.Database.Services;
using ZALVIRIO.SCADA.HDA.Helper;

namespace ZALVIRIO.SCADA.HDA.Manager
{
    /// <summary>
    /// One database per worker: builds the DBEngine from the DatabaseConfig (client by its
    /// provider string, memory cache, offline files under the project folder, disk-limit checks)
    /// and is where the subscribe workers of its DataSources put their points.
    /// </summary>
    public class StoreWorker : IAsyncNotify
    {
        private readonly IProject _project;

        public DatabaseConfig DatabaseConfig { get; private set; }

        /// <summary>
        /// The modules merged onto this database (HDAManager sets it before Start).
        /// </summary>
        public List<DataSource> DataSources { get; set; } = new List<DataSource>();

        public DBEngine DBEngine { get; private set; }

        public bool Running { get; private set; }

        public StoreWorker(DatabaseConfig databaseConfig, IProject project)
        {
            DatabaseConfig = databaseConfig;
            _project = project;
        }

        public void Start()
        {
            if (Running)
                return;
            try
            {
                if (string.IsNullOrWhiteSpace(DatabaseConfig.Config.DatabaseName))
                {
                    DatabaseConfig.Config.DatabaseName = _project.Name;
                }
                IDbLog log = DatabaseConfig.Log ?? DatabaseLogger.CreateDatabaseLogger();
                IDBClient client = DatabaseConfig.CreateClient(log);
                string localpath = (client as IInfluxDBAccess)?.GetDataDirLocation();
                if (localpath != null && DatabaseConfig.DatabaseStrategies?.DiskSpaceLimit != null)
                {
                    DatabaseConfig.DatabaseStrategies.DiskSpaceLimit.StorageDir = localpath;
                }
                var moduleNames = DataSources.Select(ds => ds.ModuleName).Distinct().ToList();
                // The cache manager is built once strategies, cache path and measurements are
                // set, when the client arrives; its first module name names the cache files.
                DBEngine = new DBEngine(log, this)
                {
                    OfflineEnabled = DatabaseConfig.DatabaseStrategies.OfflineEnabled,
                    CacheFilePath = _project.ProjectDir,
                    DatabaseStrategies = DatabaseConfig.DatabaseStrategies,
                    Measurements = moduleNames,
                    ModuleNames = moduleNames,
                    DBClient = client
                };
                Running = true;
            }
            catch (Exception ex)
            {
                Logger.Error($"{nameof(StoreWorker)} start failed. Server is {DatabaseConfig?.Config?.ServerName}, database is {DatabaseConfig?.Config?.DatabaseName}: {ex}");
            }
        }

        public bool InsertPoint(DataHelper.Entities.Point point)
        {
            return Running && DBEngine != null && DBEngine.InsertPoint(point);
        }

        public bool Insert(object data, string tableName)
        {
            return Running && DBEngine != null && DBEngine.InsertWithSettings(data, tableName);
        }

        public Task<bool> StopAsync()
        {
            if (!Running)
            {
                return Task.FromResult(true);
            }
            Running = false;
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    DBEngine?.Stop();
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                    return false;
                }
            });
        }

        /// <summary>
        /// The engine's disk-limit warnings become the module's events.
        /// </summary>
        public void AsyncNotify(object sender, string eventName, string message)
        {
            try
            {
                EventHelper.Trigger(eventName, DatabaseConfig?.Config?.DatabaseName, message);
            }
            catch (Exception ex)
            {
                Logger.Warn($"{eventName}: {message} ({ex.Message})");
            }
        }
    }
}
