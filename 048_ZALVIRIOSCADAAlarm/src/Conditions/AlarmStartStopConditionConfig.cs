/*
 * Opens an alarm item's check from one expression and recovers its alarms from a second. Start
 * clears _startAlarm and starts an ExpressionCode for each non-empty expression, subscribing
 * StartEventHandle and StopEventHandle. A start event raises _startAlarm only around a synchronous
 * Check of the registered item, so both gate methods report true during that check and false
 * otherwise. An empty StartExpression instead leaves the gate true until the next Start. A stop
 * event recovers every alarm of the item. RegisterAlarmItem supplies the item; events that come
 * before it, or after Stop, do nothing.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Reference;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.Alarm.Conditions
{
    public class AlarmStartStopConditionConfig : BaseAlarmConditionConfig
    {
        public override ConditionType ConditionType { get; set; } = ConditionType.StartStopExpression;

        /// <summary>
        /// Both defaults are ChangeToTrue, so each expression acts on its false-to-true edge, or on
        /// its first true result after start.
        /// </summary>
        [ScriptAttribute("表达式报警的触发类型", VisibleLevel = VisibleLevel.Default)]
        public ExpressionCondition StartAlarmCondition { get; set; } = ExpressionCondition.ChangeToTrue;

        [ScriptAttribute("表达式报警恢复的触发类型", VisibleLevel = VisibleLevel.Default)]
        public ExpressionCondition StopAlarmCondition { get; set; } = ExpressionCondition.ChangeToTrue;

        /// <summary>
        /// Gate flag read by both IsConclude methods. It is true only inside StartEventHandle's
        /// check, or throughout a run whose StartExpression is empty.
        /// </summary>
        private bool _startAlarm = false;
        private AlarmItem _alarmItem;
        private ExpressionCode _startExpreesionCode;
        private ExpressionCode _stopExpressionCode;

        private string _startExpression;
        [ScriptAttribute("报警触发表达式", VisibleLevel = VisibleLevel.Default)]
        [Reference("报警触发表达式", true)]
        public string StartExpression
        {
            get { return _startExpression; }
            set
            {
                if (_startExpression != value)
                {
                    _startExpression = value;
                    OnPropertyChanged("StartExpression");
                }
            }
        }

        private string _stopExpression;
        [ScriptAttribute("报警恢复表达式", VisibleLevel = VisibleLevel.Default)]
        [Reference("报警恢复表达式", true)]
        public string StopExpression
        {
            get { return _stopExpression; }
            set
            {
                if (_stopExpression != value)
                {
                    _stopExpression = value;
                    OnPropertyChanged("StopExpression");
                }
            }
        }

        internal override bool IsConcludeStartExpression()
        {
            return _startAlarm;
        }

        internal override bool IsConcludeAlarmExpression()
        {
            return _startAlarm;
        }

        internal override void RegisterAlarmItem(AlarmItem item)
        {
            _alarmItem = item;
        }

        internal override void Start()
        {
            if (IsStarted)
                return;
            _startAlarm = false;
            IsStarted = true;

            // With no start expression, no event could ever open the gate, so it is left open
            // instead.
            if (string.IsNullOrEmpty(StartExpression))
            {
                _startAlarm = true;
            }
            else
            {
                InitStartExpression();
            }
            // The stop expression is optional; without it, nothing in this class recovers the
            // item's alarms.
            if (!string.IsNullOrEmpty(StopExpression))
            {
                InitStopExpression();
            }
        }

        private void InitStopExpression()
        {
            if (_stopExpressionCode == null)
                _stopExpressionCode = new ExpressionCode();

            _stopExpressionCode.ExpressionCondition = StopAlarmCondition;
            _stopExpressionCode.Expression = StopExpression;
            _stopExpressionCode.ExpressionEvent += StopEventHandle;

            _stopExpressionCode.Start();
        }

        private void InitStartExpression()
        {
            if (_startExpreesionCode == null)
                _startExpreesionCode = new ExpressionCode();

            _startExpreesionCode.ExpressionCondition = StartAlarmCondition;
            _startExpreesionCode.Expression = StartExpression;
            _startExpreesionCode.ExpressionEvent += StartEventHandle;

            _startExpreesionCode.Start();
        }

        private void StartEventHandle(object sender, ExpressionHandle e)
        {
            if (_alarmItem != null)
            {
                // The event's values are not used, so any event the start ExpressionCode raises
                // counts. The tag's current value is passed as both the old and the new value.
                var emu = new ValueChangedMsg(_alarmItem.Tag.Value, _alarmItem.Tag.Value);
                _startAlarm = true;
                _alarmItem.Check(emu);
                // Reset right after the check, so checks made outside this handler see a closed
                // gate.
                _startAlarm = false;
            }
        }

        private void StopEventHandle(object sender, ExpressionHandle e)
        {
            _alarmItem?.RecoveryAllAlarm();
        }

        internal override void Stop()
        {
            IsStarted = false;
            // Clearing the item first turns a late event into a no-op. The ExpressionCode objects
            // are kept so the next Start can reuse them.
            _alarmItem = null;
            if (_startExpreesionCode != null)
            {
                _startExpreesionCode.ExpressionEvent -= StartEventHandle;
                _startExpreesionCode.Stop();
            }

            if (_stopExpressionCode != null)
            {
                _stopExpressionCode.ExpressionEvent -= StopEventHandle;
                _stopExpressionCode.Stop();
            }
        }
    }
}
