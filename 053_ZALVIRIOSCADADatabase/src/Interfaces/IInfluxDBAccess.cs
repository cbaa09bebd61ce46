using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.DataHelper.Entities;

namespace ZALVIRIO.SCADA.Database.Interfaces
{
    /// <summary>
    /// The time-series side of a client: retention, continuous queries, history queries and disk
    /// housekeeping. Object paths are "Type.Parent.Name"; times are UTC.
    /// </summary>
    public interface IInfluxDBAccess : IDBClient
    {
        bool CheckElapsedHours(int elapsedHours, string retentionPolicyName = "autogen");

        bool CreateOrUpdateRetentionPolicy(RetentionPolicyConfig policy);

        bool CreateOrUpdateQueryRule(QueryRuleConfig queryRule, out string errorReason);

        Task<long> Count(List<string> objectPaths, DateTime startTime, DateTime endTime, string rpName = "autogen");

        Task<string> QueryToStringAsync(List<string> objectPaths, DateTime startTime, DateTime endTime, bool? isDesc, int maxCount, int offset = 0, string rpName = "autogen");

        Task<List<Serie>> QueryInterval(List<string> objectPaths, DateTime startTime, DateTime endTime, uint aggregate, uint interval, uint timeUnit, bool? isDesc, int maxCount, string rpName = "autogen");

        Task<List<Serie>> QueryToSerieAsync(List<string> objectPaths, DateTime startTime, DateTime endTime, bool? isDesc, int maxCount, int offset = 0, string rpName = "autogen");

        Task<List<Serie>> QueryToSerieAsync(string recordType, DateTime startTime, DateTime endTime, bool? isDesc, int maxCount, int offset = 0, string rpName = "autogen");

        void DeleteOldShards();

        /// <summary>
        /// The server's data folder when it runs here, else null.
        /// </summary>
        string GetDataDirLocation();
    }
}
