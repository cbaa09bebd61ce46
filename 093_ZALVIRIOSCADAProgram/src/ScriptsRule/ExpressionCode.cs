/*
 * Watches one expression and raises ExpressionEvent when its result meets the chosen condition.
 * Start resets the remembered result and, for a non-empty expression, registers this object with
 * the ProgramServer's ExpressionScriptRuleManager; each internal Check evaluates the expression
 * through the project's script manager, compares the result with the previous Check's, fires if
 * the condition holds, then stores the new result. Stop only clears IsStarted and does nothing
 * else to the registration.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using System;

namespace ZALVIRIO.SCADA.Program.ScriptsRule
{
    public class ExpressionCode : ICode
    {
        private object _oldValue = null;

        public event EventHandler<ExpressionHandle> ExpressionEvent;
        public bool IsStarted { get; private set; }
        public int CycleCount { get; set; }
        public int ExcuteCycle { get; set; } = 100;
        public ExpressionConditionType ExpressionCondition { get; set; }
        public string Expression { get; set; }
        internal string Uuid = Guid.NewGuid().ToString();

        public ExpressionCode(string expression, ExpressionConditionType conditionType)
        {
            Expression = expression;
            ExpressionCondition = conditionType;
        }

        public void Start()
        {
            if (IsStarted)
            {
                return;
            }
            // Cleared so the first Check after a start compares against null: a first result of
            // true then fires the true conditions.
            _oldValue = null;
            IsStarted = true;
            if (!string.IsNullOrEmpty(Expression))
            {
                (ServerHostManager.GetServerHost().Project.Objects["ProgramServer"] as ProgramServer).ExpressionScriptRuleManager.AddExpressionCode(this);
            }
        }

        internal void Check()
        {
            object result = ExecuteExpression(Expression);
            SetIsConclude(result);
        }

        private void SetIsConclude(object result)
        {
            switch (ExpressionCondition)
            {
                case ExpressionConditionType.KeepToTrue:

                    // KeepToTrue and ChangeToTrue use the same test and fire on each move to true:
                    // results true, true, false, true fire on the first and fourth Check.
                    if (result is bool && (bool)result && !object.Equals(result, _oldValue))
                    {
                        ExpressionHandle handle = new ExpressionHandle() { ExpressionCondition = ExpressionConditionType.KeepToTrue, OldValue = _oldValue, Value = result };
                        Fire(handle);
                    }
                    break;

                case ExpressionConditionType.KeepToFalse:
                    // Fires on each move to false; a non-bool result never fires here but still
                    // becomes the remembered value.
                    if (result is bool && !(bool)result && !object.Equals(result, _oldValue))
                    {
                        ExpressionHandle handle = new ExpressionHandle() { ExpressionCondition = ExpressionConditionType.KeepToFalse, OldValue = _oldValue, Value = result };
                        Fire(handle);
                    }
                    break;

                case ExpressionConditionType.ChangeToTrue:
                    if (result is bool && (bool)result && !object.Equals(_oldValue, result))
                    {
                        ExpressionHandle handle = new ExpressionHandle() { ExpressionCondition = ExpressionConditionType.ChangeToTrue, OldValue = _oldValue, Value = result };
                        Fire(handle);
                    }
                    break;

                case ExpressionConditionType.ChangeToFalse:
                    if(result is bool && !(bool)result && !object.Equals(_oldValue, result))
                    {
                        ExpressionHandle handle = new ExpressionHandle() { ExpressionCondition = ExpressionConditionType.ChangeToFalse, OldValue = _oldValue, Value = result };
                        Fire(handle);
                    }
                    break;
                case ExpressionConditionType.ValueChanged:
                    // A first result of null matches the initial null and does not fire; any
                    // non-null first result does.
                    if (!object.Equals(_oldValue, result))
                    {
                        ExpressionHandle handle = new ExpressionHandle() { ExpressionCondition = ExpressionConditionType.ValueChanged, OldValue = _oldValue, Value = result };
                        Fire(handle);
                    }
                    break;

            }
            // Stored on every Check, including when no branch fires or the condition, such as
            // is_Equal, has no case.
            _oldValue = result;
        }

        private void Fire(ExpressionHandle handle)
        {
            // Invoked without a null check, so a handler must be attached before any Check can
            // fire.
            ExpressionEvent.Invoke(this, handle);
        }

        internal virtual object ExecuteExpression(string expression)
        {
            var project = ServerHostManager.GetServerHost().Project;
            
            return project.ScriptManager.Execute(expression, project);

        }

        public void Stop()
        {
            IsStarted = false;
        }
    }
}
