using System.Collections.Generic;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Alarm.Interface;

namespace ZALVIRIO.SCADA.Alarm
{
    /// <summary>
    /// Each list narrows the query by its own values, and PathFilter matches part of the path.
    /// JSON-friendly ints are used in place of the enum types.
    /// </summary>
    public class AlarmQueryFilter
    {
        /// <summary>
        /// 查询状态
        /// </summary>
        public List<int> Status { get; set; }
        /// <summary>
        /// 查询等级
        /// </summary>
        public List<int> Levels { get; set; }
        /// <summary>
        /// 查询报警策略类型.
        /// </summary>
        public List<int> RuleTypes { get; set; }
        /// <summary>
        /// 查询路径模糊匹配
        /// </summary>
        public string PathFilter { get; set; }
    }
}
