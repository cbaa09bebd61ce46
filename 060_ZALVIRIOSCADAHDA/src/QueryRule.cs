/*
 * A continuous-query rule: it reads a source measurement, aggregates it over a statistics interval
 * and writes to a destination measurement under a retention policy. IsEmpty checks that the
 * required parts are present.
 */
using ZALVIRIO.SCADA.DataHelper.Enums;
using ZALVIRIO.SCADA.HDA.Common;
using System.Collections.Generic;
using System;

namespace ZALVIRIO.SCADA.HDA
{
    public partial class QueryRule: IIsEmpty, IEquatable<QueryRule>
    {
        public string Name { get; set; }
        /// <summary>
        /// 存储策略
        /// </summary>
        public RetentionPolicy RetentionPolicy { get; set; }
        /// <summary>
        /// 目标测量
        /// </summary>
        public string DestinationMearsuremnt { get; set; }
        /// <summary>
        /// 源测量
        /// </summary>
        public string SourceMearsuremnt { get; set; }
        /// <summary>
        /// 采样时间
        /// </summary>
        public StuffInterval StatisticsInterval { get; set; }
        /// <summary>
        /// 间隔采样时间
        /// </summary>
        public StuffInterval EveryInterval { get; set; }
        /// <summary>
        /// 持续时间
        /// </summary>
        public StuffInterval ForInterval { get; set; }
        /// <summary>
        /// 是否重采样
        /// </summary>
        public bool Resample { get; set; }
        /// <summary>
        /// 字段路径
        /// </summary>
        public List<string> Path { get; set; }
        /// <summary>
        /// 采样的填充类型
        /// </summary>
        public FillType FillType { get; set; }

        /// <summary>
        /// 采样的聚合方式添加进列表
        /// </summary>

        public List<string> AggregateEnum { get; set; }

        public QueryRule()
        { }
        public bool IsEmpty()
        {
            // Needs a name, both measurement names, a retention policy and a statistics interval.
            // The Every and For intervals, Path, AggregateEnum and FillType are not checked, so a
            // rule can be non-empty without them.
            return string.IsNullOrEmpty(Name)
                || string.IsNullOrEmpty(DestinationMearsuremnt)
                || string.IsNullOrEmpty(SourceMearsuremnt)
                || RetentionPolicy == null
                || StatisticsInterval == null;
        }
    }
}
