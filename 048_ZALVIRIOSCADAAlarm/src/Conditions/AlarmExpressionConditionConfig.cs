/*
 * Gates an alarm item on one script expression whose boolean results arrive from an
 * ExpressionCode. Start builds or reuses that ExpressionCode, copies AlarmCondition and Expression
 * into it and subscribes ExpressionHandled. The handler turns each boolean result into a verdict
 * in _isConclude, which IsConcludeAlarmExpression reports. A true verdict re-runs the registered
 * item's Check, and a false one can recover its alarms. RegisterAlarmItem must supply the item
 * before verdicts arrive; Stop drops both the item and the subscription.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Reference;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.Alarm.Conditions
{
    public class AlarmExpressionConditionConfig : BaseAlarmConditionConfig
    {
        public override ConditionType ConditionType { get; set; } = ConditionType.Expression;

        /// <summary>
        /// Latest verdict. It stays false until a KeepToTrue or KeepToFalse result arrives, unless
        /// Start found the expression empty.
        /// </summary>
        private bool _isConclude = false;
        private ExpressionCode _expressionCode;
        private AlarmItem _alarmItem;

        [ScriptAttribute("表达式触发类型", VisibleLevel = VisibleLevel.Advanced)]
        public ExpressionCondition AlarmCondition { get; set; }

        [ScriptAttribute("表达式不成立是否恢复", VisibleLevel = VisibleLevel.Default)]
        public bool IsRecoveryAlarm { get; set; }

        private string _expression;
        [ScriptAttribute("表达式", VisibleLevel = VisibleLevel.Default)]
        [Reference("表达式", true)]
        public string Expression
        {
            get { return _expression; }
            set
            {
                if (_expression != value)
                {
                    _expression = value;
                    OnPropertyChanged("Expression");
                }
            }
        }

        internal override bool IsConcludeAlarmExpression()
        {
            return _isConclude;
        }

        internal override void Start()
        {
            if (IsStarted)
                return;
            _isConclude = false;
            IsStarted = true;

            // An empty expression leaves the gate open until the next Start, because no
            // ExpressionCode is started that could change it.
            if (!string.IsNullOrEmpty(Expression))
                InitExpressionCode();
            else
                _isConclude = true;
        }

        private void InitExpressionCode()
        {
            if (_expressionCode == null)
                _expressionCode = new ExpressionCode();

            _expressionCode.ExpressionCondition = AlarmCondition;
            _expressionCode.Expression = Expression;

            // Stop removes this handler, so a restart that reuses the same ExpressionCode ends up
            // subscribed once rather than twice.
            _expressionCode.ExpressionEvent += ExpressionHandled;

            _expressionCode.Start();
        }

        private void ExpressionHandled(object sender, ExpressionHandle e)
        {
            if (e.Value is bool result)
            {
                switch (AlarmCondition)
                {
                    case ExpressionCondition.KeepToTrue:
                        _isConclude = result;
                        break;
                    case ExpressionCondition.KeepToFalse:
                        _isConclude = !result;
                        break;
                    // Only the two Keep conditions produce a verdict; any other condition leaves
                    // _isConclude as it was and triggers nothing.
                    default:
                        return;
                }
                if (_isConclude == true)
                {
                    var item = _alarmItem;
                    if (item == null)
                        return;
                    // Old and new values are both the tag's current value, so the item's rules are
                    // evaluated against what the tag holds now. Example: with KeepToTrue, the
                    // expression turning true sets the gate and triggers this check at once.
                    var emu = new ValueChangedMsg(item.Tag.Value, item.Tag.Value);
                    item.Check(emu);
                }
                else if (_isConclude == false && IsRecoveryAlarm == true)
                {
                    _alarmItem?.RecoveryAllAlarm();
                }

            }
        }
        internal override void RegisterAlarmItem(AlarmItem item)
        {
            _alarmItem = item;
        }

        internal override void Stop()
        {
            IsStarted = false;

            if (_expressionCode != null)
            {
                _expressionCode.ExpressionEvent -= ExpressionHandled;
                _expressionCode.Stop();
            }

            _alarmItem = null;
        }
    }
}
