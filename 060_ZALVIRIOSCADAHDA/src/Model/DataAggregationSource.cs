/*
 * Holds the aggregation setup: source and destination database configs, named retention policy
 * configs and named data aggregations. Both collections are owned by this object and read by
 * AggregationsWorker, which indexes their items by name.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Database;

namespace ZALVIRIO.SCADA.HDA.Model
{
    public partial class DataAggregationSource : BaseObjCollection<IBaseObject>
    {
        /// <summary>
        /// 获取结果的数据库配置
        /// </summary>
        public DatabaseConfig SourceConfig { get; set; }

        /// <summary>
        /// 聚合数据的数据库配置
        /// </summary>
        public DatabaseConfig DestinationConfig { get; set; }

        private ObjectCollection<DataAggregationSource, RPConfig> _retentionPolicyConfigs;

        /// <summary>
        /// 存储策略配置
        /// </summary>
        public ObjectCollection<DataAggregationSource, RPConfig> RetentionPolicyConfigs
        {
            // Created on first read with this object as owner, so reading it never returns null.
            get { return _retentionPolicyConfigs ?? (_retentionPolicyConfigs = new ObjectCollection<DataAggregationSource, RPConfig>(this)); }
            set { _retentionPolicyConfigs = value; }
        }

        private ObjectCollection<DataAggregationSource, DataAggregation> _dataAggregations;

        /// <summary>
        /// 数据聚合
        /// </summary>
        public ObjectCollection<DataAggregationSource, DataAggregation> DataAggregations
        {
            // Created on first read with this object as owner. Items should have unique names,
            // because AggregationsWorker adds them to a dictionary.
            get { return _dataAggregations ?? (_dataAggregations = new ObjectCollection<DataAggregationSource, DataAggregation>(this)); }
            set { _dataAggregations = value; }
        }
    }
}
