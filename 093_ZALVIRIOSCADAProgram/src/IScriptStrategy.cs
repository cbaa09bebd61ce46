/*
 * Contract for when and how often a program's script runs: an ExecuteType, thread number, count
 * and interval settings, and separate start and stop rules.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Program.ScriptsRule;

namespace ZALVIRIO.SCADA.Program
{
    /// <summary>
    /// Json.NET reads and writes every IScriptStrategy through StrategyJsonConverter, since an
    /// interface alone cannot be instantiated when deserializing.
    /// </summary>
    [Newtonsoft.Json.JsonConverter(typeof(StrategyJsonConverter))]
    public interface IScriptStrategy : IBaseObject, IJsonSerialize
    {
        /// <summary>
        /// 脚本执行类型
        /// </summary>
        ExecuteType ExecuteType { get; set; }

        /// <summary>
        /// 当执行类型为线程号的时候，这个参数有效
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        int ThreadNum { get; set; }

        /// <summary>
        /// 非单线程启动时，最大执行个数
        /// </summary>
        int ExecuteCount { get; set; }
        /// <summary>
        /// 非单线程启动时，执行时间间隔
        /// </summary>
        int ExecuteInterval { get; set; }

        /// <summary>
        /// 开始条件
        /// </summary>
        IScriptRule StartScriptRule { get; set; }

        /// <summary>
        /// 结束条件
        /// </summary>
        IScriptRule StopScriptRule { get; set; }

        void Start();
        void Stop();
        void Clone(IScriptStrategy scriptStrategy);
    }
}
