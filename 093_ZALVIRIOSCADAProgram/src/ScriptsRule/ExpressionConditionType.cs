/*
 * Trigger conditions for ExpressionCode, whose switch has no is_Equal case.
 */
namespace ZALVIRIO.SCADA.Program.ScriptsRule
{
    public enum ExpressionConditionType
    {
        KeepToTrue,
        KeepToFalse,
        ChangeToTrue,
        ChangeToFalse,
        ValueChanged,
        is_Equal


    }
}
