using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.DataHelper.Entities;

namespace ZALVIRIO.SCADA.Database.Interfaces
{
    /// <summary>
    /// A database client as DBEngine, CacheManager and DatabaseHelper use it. Implementations are
    /// created by reflection with a (config, IDbLog) constructor.
    /// </summary>
    public interface IDBClient : IDisposable
    {
        IConnectionConfig Configuration { get; }

        bool TestConnect(out string errorReason);

        bool CreateDatabaseIfNotExist(string name);

        List<string> ShowDatabases();

        List<string> ShowTables(string dbName, bool isCache = true);

        List<string> ShowColumns(string dbName, string tableName);

        bool Insert<T>(T insertObj, string retentionPolicy = "autogen");

        bool InsertRange<T>(T[] insertObjs, string tableName, string retentionPolicy = "autogen");

        bool InsertWithSettings<T>(T insertObj, string tableName = null, string retentionPolicy = "autogen");

        bool InsertPoints(IEnumerable<Point> points, string retentionPolicy = "autogen");

        /// <summary>
        /// Rows of a query read into T by column name (HDACommand.QueryState).
        /// </summary>
        List<T> Query<T>(string query) where T : class, new();
    }
}
