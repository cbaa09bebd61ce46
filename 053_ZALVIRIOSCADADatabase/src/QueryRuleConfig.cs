using System.Collections.Generic;
using ZALVIRIO.SCADA.DataHelper.Enums;

namespace ZALVIRIO.SCADA.Database
{
    /// <summary>
    /// A continuous query of the aggregation job: every StatisticsInterval it aggregates "Value" of
    /// the source measurement (only the given object paths when Path is set) into the destination
    /// measurement of RetentionPolicyName, in the database of DesDbConfig. Intervals are InfluxQL
    /// durations such as "5m".
    /// </summary>
    public class QueryRuleConfig
    {
        public string Name { get; set; }

        public string RetentionPolicyName { get; set; }

        public string SourceMearsuremnt { get; set; }

        public string DestinationMearsuremnt { get; set; }

        public string StatisticsInterval { get; set; }

        public string EveryInterval { get; set; }

        public string ForInterval { get; set; }

        public bool Resample { get; set; }

        public List<string> Path { get; set; }

        public FillType FillType { get; set; }

        /// <summary>
        /// Aggregate names such as "MEAN" or "LAST".
        /// </summary>
        public List<string> AggregateEnum { get; set; }

        public DatabaseConfig DesDbConfig { get; set; }
    }
}
