/*
 * Kinds of script rule; None is 0, so unset fields read None.
 */
namespace ZALVIRIO.SCADA.Program.ScriptsRule
{
    public enum ScriptConditionMode
    {
        None=0,
        Expression,
        Event
    }
}
