
/*
 * Rule that calls Invoke(null) whenever an expression meets its condition. Start builds a fresh
 * ExpressionCode from Expression and ConditionType and subscribes before starting it, so a handler
 * is attached before any event. Stop must follow Start, since it unsubscribes and stops the code
 * Start made and then drops it.
 */
namespace ZALVIRIO.SCADA.Program.ScriptsRule
{
    public class ExpressionScriptRule : BaseScriptRule
    {
        public override ScriptConditionMode ScriptMode => ScriptConditionMode.Expression;

        public string Expression { get; set; }

        public override string ClassType { get; set; } = "ExpressionScript";

        public ExpressionConditionType ConditionType { get; set; }

        private ExpressionCode _expressionCode;
        public override void Start()
        {
            _expressionCode = new ExpressionCode(Expression, ConditionType);
            _expressionCode.ExpressionEvent += ExpressionCode_ExpressionEvent;
            _expressionCode.Start();
        }

        private void ExpressionCode_ExpressionEvent(object sender, ExpressionHandle e)
        {
            this.Invoke(null);
        }

        public override void Stop()
        {
            _expressionCode.ExpressionEvent -= ExpressionCode_ExpressionEvent;
            _expressionCode.Stop();
            _expressionCode = null;
        }
    }
}
