/*
 * Contract for a start or stop condition: its mode, a RuleInvoke event and Start/Stop; Json.NET
 * handles it through ScriptRuleJsonConverter.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Program.ScriptsRule
{
    [JsonConverter(typeof(ScriptRuleJsonConverter))]
    public interface IScriptRule : IBaseObject, IJsonSerialize
    {
        ScriptConditionMode ScriptMode { get; }


        event System.EventHandler RuleInvoke;

        void Start();
        void Stop();
    }
}
