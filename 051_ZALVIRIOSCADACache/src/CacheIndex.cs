/*
 * Keeps a list of cache entry descriptions for one project and module, and looks entries up by
 * key. Lookups return copies, so changing a returned entry does not alter the stored list.
 */
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.Cache.Enum;

namespace ZALVIRIO.SCADA.Cache
{
    /// <summary>
    /// 索引项，机制缓存索引
    /// </summary>
    public class CacheIndex
    {
        public List<CacheIndexDetail> Data { get; set; } = new List<CacheIndexDetail>();
        public CacheIndexDetail GetKeyData(string key)
        {
            // Matches the key exactly and takes the first hit if keys repeat. Returns null when
            // nothing matches or when Data is null.
            return Data?.FirstOrDefault(x => x.Key == key)?.Clone();
        }

        public string ProjectName { get; set; }

        public string ModuleName { get; set; }
    }

    public class CacheIndexDetail
    {
        public string Key { get; set; }

        public int Overtime { get; set; }

        public CacheType CacheType { get; set; }


        public IntervalType IntervalType { get; set; }

        public string DataTypeFullName { get; set; }

        public decimal CacheDeadLine { get; set; }

        public CacheIndexDetail Clone()
        {
            // Copies every property. All of them are value types or strings, so the copy shares no
            // mutable state with the original.
            return new CacheIndexDetail()
            {
                Key = Key,
                Overtime = Overtime,
                CacheType = CacheType,
                IntervalType = IntervalType,
                DataTypeFullName = DataTypeFullName,
                CacheSize = CacheSize,
                CacheDeadLine = CacheDeadLine,
            };
        }

        public decimal CacheSize { get; set; } = 1024 * 512;
    }
}
