/*
 * Flat settings record for one program, the type IProgramItem.GetProgramInfoModel returns. Its
 * fields fall into identity, script text, run strategy, start and stop conditions, and retry
 * settings, and most share names with members of IProgramItem, IScriptStrategy and IRetry.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Program.ScriptsRule;
using System;

namespace ZALVIRIO.SCADA.Program.IOT
{
    public class ProgramInfoModel
    {
        public string Id { get; set; }
        
        public string Name { get; set; }
        
        public string ParentPath { get; set; }
       
        public string Version { get; set; }

        /// <summary>
        /// DefaultValueHandling.Include makes Json.NET write this value even at its default, such
        /// as false, 0 or an enum's zero member, whatever the serializer settings say; fields
        /// without the attribute follow those settings instead.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool Enable { get; set; }

        public string ScriptContent { get; set; }

        /// <summary>
        /// 执行类型
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public ExecuteType ExecuteType { get; set; }

        /// <summary>
        /// 当执行类型为线程号的时候，这个参数有效
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public int ThreadNum { get; set; }

        /// <summary>
        /// 非单线程启动时，最大执行个数
        /// </summary>
        public int ExecuteCount { get; set; }
        /// <summary>
        /// 非单线程启动时，执行时间间隔
        /// </summary>
        public int ExecuteInterval { get; set; }

        /// <summary>
        /// With StartExpression and StartConditionType this holds the start rule's mode, expression
        /// and condition; the three Stop fields below do the same for the stop rule.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public ScriptConditionMode StartScriptMode { get; set; }

        
        public string StartExpression { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public ExpressionConditionType StartConditionType { get; set; }


        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public ScriptConditionMode StopScriptMode { get; set; }

        public string StopExpression { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public ExpressionConditionType StopConditionType { get; set; }

        public string ParaCheckExpress { get; set; }
        public string AccomplishExpress { get; set; }
        /// <summary>
        /// RetryEnabled, Count, Interval, StuffScript and LogScript carry the retry settings; the
        /// retry interface calls this flag Enabled.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool RetryEnabled { get; set; }
        public int Count { get; set; }
        public int Interval { get; set; }
        /// <summary>
        /// 补做脚本
        /// </summary>
        public string StuffScript { get; set; }
        /// <summary>
        /// 记录日志脚本
        /// </summary>
        public string LogScript { get; set; }

        public string Description { get; set; }

    }
}
