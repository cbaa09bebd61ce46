/*
 * Event data from ExpressionCode: the condition met, the new result and the previous one.
 */
using ZALVIRIO.SCADA.Common;
using System;

namespace ZALVIRIO.SCADA.Program.ScriptsRule
{
    public class ExpressionHandle:EventArgs
    {
        public ExpressionConditionType ExpressionCondition { get; set; }
        public object Value { get; set; }

        public object OldValue { get; set; }
    }
}
