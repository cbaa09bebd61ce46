/*
 * Holds the whole history-data configuration: per-module data sources, an extension item group and
 * an aggregation source. Each collection getter creates its value on first read, so callers never
 * see null. AddOrReplaceDataSource keeps module names unique, and GetDataSource finds a source by
 * module name.
 */
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.HDA.ExtensionData;
using ZALVIRIO.SCADA.HDA.Model;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.HDA
{
    public class HDAConfig : BaseObject
    {
        private List<DataSource> _dataSources;

        public List<DataSource> DataSources
        {
            // Created lazily, so reading the property never returns null; assigning null only
            // resets it until the next read.
            get { return _dataSources ?? (_dataSources = new List<DataSource>()); }
            set { _dataSources = value; }
        }

        private ExtionItemGroup _extionItemGroup;

        public ExtionItemGroup ExtionItemGroup
        {
            // A group created here on first read is given the name "ExtionItemGroup".
            get { return _extionItemGroup ?? (_extionItemGroup = new ExtionItemGroup() { Name = "ExtionItemGroup" }); }
            set { _extionItemGroup = value; }
        }

        private DataAggregationSource _dataAggregationSource;

        public DataAggregationSource DataAggregationSource
        {
            get { return _dataAggregationSource ?? (_dataAggregationSource = new DataAggregationSource()); }
            set { _dataAggregationSource = value; }
        }

        public HDAConfig()
        {
            Name = nameof(HDAConfig);
        }

        public void AddOrReplaceDataSource(DataSource dataSource)
        {
            Check.NotNull(dataSource, nameof(dataSource));
            Check.NotNullOrWhiteSpace(dataSource.ModuleName, nameof(dataSource.ModuleName));

            if (DataSources == null)
                DataSources = new List<DataSource>();
            // Drops null entries and any source with the same module name, so at most one entry
            // per module stays. For example, [A, null, B] plus a new A becomes [B, A'].
            DataSources.RemoveAll(x => x == null || x.ModuleName == dataSource.ModuleName);
            DataSources.Add(dataSource);
        }

        /// <summary>
        /// 取模块的配置
        /// </summary>
        public DataSource GetDataSource(string moduleName)
        {
            Check.NotNullOrEmpty(moduleName, "moduleName");
            // Exact, case-sensitive match on ModuleName; returns null when no module matches and
            // throws through Check on an empty name.
            return DataSources.FirstOrDefault(item => item.ModuleName == moduleName);
        }
    }
}
