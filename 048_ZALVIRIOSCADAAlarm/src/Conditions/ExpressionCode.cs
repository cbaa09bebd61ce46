/*
 * Turns a stream of expression results into edge or level events. Start clears the remembered
 * result and, for a non-empty expression, registers this instance with the AlarmServer project
 * object's condition script manager under a fresh GUID key. Each result passed to SetIsConclude is
 * compared with the previous one according to ExpressionCondition. ExpressionEvent is raised when
 * the rule matches, and the result is then remembered whether or not it fired. ExecuteExpression
 * runs an expression through the project's script manager.
 */
using ZALVIRIO.SCADA.Common;
using System;

namespace ZALVIRIO.SCADA.Alarm.Conditions
{
    public class ExpressionCode : ICode
    {
        private object _oldValue;

        public event EventHandler<ExpressionHandle> ExpressionEvent;

        public bool IsStarted { get; private set; }
        public ExpressionCondition ExpressionCondition { get; set; }
        public string Expression { get; set; }

        public void Start()
        {
            if (IsStarted)
                return;
            // Clearing the last result lets the first result after start fire for the Keep and
            // Change conditions, because null never equals a bool.
            _oldValue = null;
            IsStarted = true;

            if (!string.IsNullOrEmpty(Expression))
                (ServerHostManager.GetServerHost().Project.Objects["AlarmServer"] as AlarmServer).AlarmConditionScriptManager.AddExpressionCode(Guid.NewGuid().ToString(), this);
        }

        internal void SetIsConclude(object result)
        {
            switch (ExpressionCondition)
            {
                case ExpressionCondition.KeepToTrue:
                case ExpressionCondition.KeepToFalse:
                    // Keep conditions fire on every change of a bool result, in either direction.
                    // For example, null to true fires, true to true does not, and true to false
                    // fires.
                    if (result is bool && !Equals(result, _oldValue))
                    {
                        ExpressionHandle handle = new ExpressionHandle() { ExpressionCondition = ExpressionCondition.KeepToTrue, OldValue = _oldValue, Value = result };
                        Fire(handle);
                    }
                    break;
                case ExpressionCondition.ChangeToTrue:
                    // Fires only on a rise: true after null or false fires, while true after true,
                    // or false after anything, does not.
                    if (result is bool results && results == true && !Equals(_oldValue, result))
                    {
                        ExpressionHandle handle = new ExpressionHandle() { ExpressionCondition = ExpressionCondition.ChangeToTrue, OldValue = _oldValue, Value = result };
                        Fire(handle);
                    }
                    break;
                case ExpressionCondition.ChangeToFalse:
                    if (result is bool falseResult && falseResult == false && !Equals(_oldValue, result))
                    {
                        ExpressionHandle handle = new ExpressionHandle() { ExpressionCondition = ExpressionCondition.ChangeToFalse, OldValue = _oldValue, Value = result };
                        Fire(handle);
                    }
                    break;
                case ExpressionCondition.ValueChanged:
                    // Needs a previous value, so the first result after start only primes
                    // _oldValue. For example, 5 followed by 7 fires with OldValue 5.
                    if (_oldValue != null && !Equals(_oldValue, result))
                    {
                        ExpressionHandle handle = new ExpressionHandle() { ExpressionCondition = ExpressionCondition.ValueChanged, OldValue = _oldValue, Value = result };
                        Fire(handle);
                    }
                    break;
            }
            // Non-bool results are remembered as well, so a later bool result is compared with
            // them.
            _oldValue = result;


        }

        public void Stop()
        {
            IsStarted = false;
        }

        private void Fire(ExpressionHandle handle)
        {
            ExpressionEvent(this, handle);
        }

        internal virtual object ExecuteExpression(string expression)
        {
            Common.IProject project = ServerHostManager.GetServerHost().Project;
            return project.ScriptManager.Execute(expression, project);
        }
    }

    public class ExpressionHandle : EventArgs
    {
        public ExpressionCondition ExpressionCondition { get; set; }
        public object Value { get; set; }
        public object OldValue { get; set; }
    }
}
