/*
 * Tells the JSON deserialiser which concrete class to create for each program interface. Items
 * always become ProgramItem and strategies always become ScriptStrategy; script rules are picked
 * by their stored ClassType tag.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.Server;


namespace ZALVIRIO.SCADA.Program
{

    public class ProgramJsonConverter : BaseJsonConverter<IProgramItem>
    {
        public override IProgramItem CreateObject(JObject jObject, Type objectType)
        {
            return new ProgramItem();
        }
    }

    public class StrategyJsonConverter : BaseJsonConverter<IScriptStrategy>
    {
        public override IScriptStrategy CreateObject(JObject jObject, Type objectType)
        {
            return new ScriptStrategy();
        }
    }

    public class ScriptRuleJsonConverter : BaseJsonConverter<ScriptsRule.IScriptRule>
    {
        public override ScriptsRule.IScriptRule CreateObject(JObject jObject, Type objectType)
        {
            // Matches the short tag each rule reports as ClassType, for example "EventScript" from
            // EventScriptRule. Unknown tags fall back to the base converter.
            string tempClassType = jObject.GetValue("ClassType").ToString();
            switch (tempClassType)
            {
                case "None":
                    return new ScriptsRule.NoneScriptRule();
                case "ExpressionScript":
                    return new ScriptsRule.ExpressionScriptRule();
                case "EventScript":
                    return new ScriptsRule.EventScriptRule();
                default:
                    return base.CreateObject(jObject, objectType);
            }
        }
    }
}
