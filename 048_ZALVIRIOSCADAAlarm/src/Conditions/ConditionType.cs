/*
 * The numeric values of ConditionType are what ConditionJsonConverter matches as 0, 1 and 2, so
 * renumbering them changes how saved configs load.
 */
namespace ZALVIRIO.SCADA.Alarm.Conditions
{
    /// <summary>
    /// 报警触发条件类型
    /// </summary>
    public enum ConditionType
    {
        None = 0,
        Expression = 1,
        StartStopExpression = 2,
    }

    /// <summary>
    /// 表达式触发类型
    /// </summary>
    public enum ExpressionCondition
    {
        KeepToTrue = 0,
        KeepToFalse = 1,
        ChangeToTrue = 2,
        ChangeToFalse = 3,
        ValueChanged = 4,
    }
}
