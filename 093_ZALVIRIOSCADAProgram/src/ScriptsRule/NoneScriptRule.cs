/*
 * Rule of mode None; it overrides neither Start nor Stop from its base class.
 */
namespace ZALVIRIO.SCADA.Program.ScriptsRule
{
    public class NoneScriptRule : BaseScriptRule
    {
        public override ScriptConditionMode ScriptMode => ScriptConditionMode.None;

        public override string ClassType { get; set; } = "None";
    }
}
