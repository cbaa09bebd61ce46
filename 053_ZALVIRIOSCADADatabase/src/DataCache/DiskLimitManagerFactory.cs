/*
 * Keeps one DiskLimitManager per key for the whole process, so callers that ask with the same
 * database name or manager name share its thresholds, handlers and check timer. A manager watches
 * the drive root of diskSpaceLimit.StorageDir and uses CheckInterval in minutes. Both values are
 * read only when the entry is first created; later calls with other limits get the cached manager
 * unchanged. Reset empties the cache but does not stop managers already handed out.
 */
using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.Database.Utilities;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Database.DataCache
{
    public static class DiskLimitManagerFactory
    {
        public const string DiskSpaceLimitWarn = "DiskSpaceLimitWarn";
        public const string DiskSpaceCeilingReached = "DiskSpaceCeilingReached";

        private static object _lock = new object();
        /// <summary>
        /// Uses the default case-sensitive string comparison, so names that differ only in case get
        /// separate managers.
        /// </summary>
        private static Dictionary<string, DiskLimitManager> _instances = new Dictionary<string, DiskLimitManager>();

        public static DiskLimitManager GetDiskLimitManager(IDBClient dBClient, DiskSpaceLimit diskSpaceLimit, IDbLog dbLog)
        {
            lock (_lock)
            {
                // Database names and manager names share this one dictionary, so a manager name
                // equal to a database name returns the same instance.
                if (_instances.TryGetValue(dBClient.Configuration.DatabaseName, out var hisDb))
                {
                    return hisDb;
                }
                var db = new DiskLimitManager(FilesSizeHelper.GetDirDriveRootName(diskSpaceLimit.StorageDir), diskSpaceLimit.CheckInterval, dbLog);
                _instances.Add(dBClient.Configuration.DatabaseName, db);
                return db;
            }
        }

        public static DiskLimitManager GetDiskLimitManager(string managerName, DiskSpaceLimit diskSpaceLimit, IDbLog dbLog)
        {
            lock (_lock)
            {
                if (_instances.TryGetValue(managerName, out var hisDb))
                {
                    return hisDb;
                }
                var db = new DiskLimitManager(FilesSizeHelper.GetDirDriveRootName(diskSpaceLimit.StorageDir), diskSpaceLimit.CheckInterval, dbLog);
                _instances.Add(managerName, db);
                return db;
            }
        }

        /// <summary>
        /// 清理缓存。
        /// <para>该方法目的是清理缓存，下次访问会重新创建判断器</para>
        /// <para>该方法仅能在非使用场景下调用，否则可能会引起未知错误。</para>
        /// </summary>
        public static void Reset()
        {
            lock (_lock)
            {
                // A fresh dictionary means the next getter call builds a new manager.
                _instances = new Dictionary<string, DiskLimitManager>();
            }
        }
    }
}
