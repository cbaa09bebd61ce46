using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.Database.OfflineCache;
using ZALVIRIO.SCADA.Database.Utilities;
using ZALVIRIO.SCADA.DataHelper.Entities;
using ZALVIRIO.SCADA.DataHelper.Utilities;
using ZALVIRIO.SCADA.DataHelper.Utilities.InfluxDB;

namespace ZALVIRIO.SCADA.Database.DataCache
{
    /// <summary>
    /// One in-memory buffer of points, grouped by measurement. With offline caching on, every
    /// point added is also written as a line to the buffer's own cache file, which is deleted
    /// once the buffer reaches the database and replayed from disk if it never does.
    /// </summary>
    public class MearsurementDatas : IDisposable
    {
        private readonly object _fileLock = new object();
        private OfflineCacheManager _offlineCacheManager;

        public ConcurrentDictionary<string, PointItems> MearsureMents { get; set; } = new ConcurrentDictionary<string, PointItems>();

        /// <summary>
        /// The buffer's cache file; null when offline caching is off.
        /// </summary>
        public CacheFileInfo CacheFileInfo { get; private set; }

        public int Count => MearsureMents.Values.Sum(m => m.Item.Count);

        /// <summary>
        /// A plain buffer without cache file, used for query results and merges.
        /// </summary>
        public MearsurementDatas()
        {
        }

        public MearsurementDatas(int cacheSize, int cacheTime, string cacheFilePath, string moudleName, IDbLog log, bool offlineEnabled)
        {
            if (offlineEnabled)
            {
                CacheFileInfo = new CacheFileInfo(cacheTime, cacheSize, cacheFilePath, moudleName, log);
                _offlineCacheManager = new OfflineCacheManager(CacheFileInfo, log, cacheFilePath);
            }
        }

        public void Add(string measurement, Point point)
        {
            MearsureMents.GetOrAdd(measurement, m => new PointItems()).Add(point);
            lock (_fileLock)
            {
                _offlineCacheManager?.FlushPoint(point);
            }
        }

        public List<Point> GetPoints()
        {
            return MearsureMents.Values.SelectMany(m => m.GetPoints()).ToList();
        }

        /// <summary>
        /// Adds the other buffer's points into this one (a point with the same key is replaced) and
        /// returns this buffer. Nothing is written to the cache file.
        /// </summary>
        public MearsurementDatas MergeMearsurement(MearsurementDatas other)
        {
            if (other?.MearsureMents == null)
            {
                return this;
            }
            foreach (var measurement in other.MearsureMents)
            {
                var items = MearsureMents.GetOrAdd(measurement.Key, m => new PointItems());
                foreach (var point in measurement.Value.GetPoints())
                {
                    items.Add(point);
                }
            }
            return this;
        }

        /// <summary>
        /// The points of the given object paths (Name and ParentPath tags) whose time lies within
        /// startTime..endTime, in a new buffer.
        /// </summary>
        public MearsurementDatas QueryPoints(List<string> objPaths, DateTime startTime, DateTime endTime)
        {
            var result = new MearsurementDatas();
            var tags = ObjPathHelper.GetPointTag(objPaths);
            foreach (var measurement in MearsureMents)
            {
                foreach (var point in measurement.Value.GetPoints())
                {
                    if (point.Timestamp >= startTime && point.Timestamp <= endTime
                        && tags.Any(t => t.Name == point.GetTagValue("Name") && t.ParentPath == point.GetTagValue("ParentPath")))
                    {
                        result.MearsureMents.GetOrAdd(measurement.Key, m => new PointItems()).Add(point);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// One serie per measurement, its points ordered by time (newest first when isDesc).
        /// </summary>
        public static List<Serie> MearsurementToSerie(MearsurementDatas datas, bool? isDesc)
        {
            var result = new List<Serie>();
            if (datas?.MearsureMents == null)
            {
                return result;
            }
            foreach (var items in datas.MearsureMents.Values)
            {
                var points = UtilConvert.ObjToBool(isDesc)
                    ? items.GetPoints().OrderByDescending(p => p.Timestamp)
                    : items.GetPoints().OrderBy(p => p.Timestamp);
                result.Add(Formatter.PointsToSerie(points.ToArray()));
            }
            return result;
        }

        public Task CloseFileAsync()
        {
            return Task.Run(() =>
            {
                lock (_fileLock)
                {
                    _offlineCacheManager?.CloseFile();
                }
            });
        }

        /// <summary>
        /// Closes and deletes the cache file once the buffer is stored.
        /// </summary>
        public Task DeleteFileAsync()
        {
            return Task.Run(() =>
            {
                lock (_fileLock)
                {
                    _offlineCacheManager?.CloseFile();
                    var fullName = CacheFileInfo?.FullName;
                    if (!string.IsNullOrEmpty(fullName) && File.Exists(fullName))
                    {
                        FileHelper.DeleteFile(fullName);
                    }
                }
            });
        }

        public void Dispose()
        {
            lock (_fileLock)
            {
                _offlineCacheManager?.Dispose();
            }
            MearsureMents.Clear();
        }
    }

    /// <summary>
    /// The points of one measurement, keyed by time and tag values.
    /// </summary>
    public class PointItems
    {
        public ConcurrentDictionary<string, Point> Item { get; set; } = new ConcurrentDictionary<string, Point>();

        public void Add(Point point)
        {
            if (point.Key == null)
            {
                point.Key = point.Timestamp.HasValue ? Point.GetKey(point.Timestamp, point.Tags) : Guid.NewGuid().ToString();
            }
            Item[point.Key] = point;
        }

        public IEnumerable<Point> GetPoints()
        {
            return Item.Values;
        }
    }
}
