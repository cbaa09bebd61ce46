/*
 * Decides when a program's script runs. Start subscribes StartInvoke to the start rule, and in
 * While mode also subscribes StopInvoke to the stop rule. A start either runs the parent
 * ProgramItem once (None mode) or starts a PreciseTimer that runs it on each tick. The timer runs
 * until ExecuteCount ticks have passed (Count mode) or until the stop rule fires (While mode). The
 * _startRule flag ignores new starts while a cycle is active, and Stop unsubscribes the rules and
 * drops the timer.
 */
using System;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Diapatcher;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Program.ScriptsRule;
using ZALVIRIO.SCADA.Server;

namespace ZALVIRIO.SCADA.Program
{
    public class ScriptStrategy : BaseObject, IScriptStrategy
    {
        public override string ClassType
        {
            get => typeof(ScriptStrategy).FullName + "," + typeof(ScriptStrategy).Assembly.ManifestModule.Name;
            set { }
        }

        public ScriptStrategy()
        {
            // Fixed name, used as this object's name under its parent item.
            Name = "Strategy";
        }

        public ExecuteType ExecuteType { get; set; } = ExecuteType.None;

        public int ThreadNum { get; set; }

        private IScriptRule _startScriptRule;
        public IScriptRule StartScriptRule
        {
            get => _startScriptRule ?? (_startScriptRule = new NoneScriptRule {Parent = this, Name = "StartRule"});
            // The setter forces the name StartRule and reparents the rule, so rules loaded or
            // assigned under any name end up consistent.
            set { _startScriptRule = value; _startScriptRule.Name = "StartRule"; _startScriptRule.Parent = this;  }
        }

        private IScriptRule _stopScriptRule;
        public IScriptRule StopScriptRule
        {
            get => _stopScriptRule ?? (_stopScriptRule = new NoneScriptRule { Parent = this, Name = "StopRule" });
            // Same as the start rule, but with the name StopRule.
            set { _stopScriptRule = value; _stopScriptRule.Name = "StopRule"; _stopScriptRule.Parent = this; }
        }

        public int ExecuteCount { get; set; } = 1;

        public int ExecuteInterval { get; set; } = 1000;

        /// <summary>
        /// True from an accepted start until the cycle ends; StartInvoke ignores starts while it is
        /// set.
        /// </summary>
        private bool _startRule;
        /// <summary>
        /// Ticks counted so far in the current Count cycle.
        /// </summary>
        private int _executeCount = 0;
        private PreciseTimer _timer;
        /// <summary>
        /// The last EventSender seen by StartInvoke. A trigger whose sender is not an EventSender
        /// leaves it unchanged, so that run reuses the previous event's data.
        /// </summary>
        private ScriptsRule.EventSender _sender; 
        public void Start()
        {
            StartScriptRule.RuleInvoke += StartInvoke;
            StartScriptRule.Start();

            // The stop rule only matters in While mode, so it is subscribed only then.
            if (ExecuteType == ExecuteType.While)
            {
                StopScriptRule.RuleInvoke += StopInvoke;
                StopScriptRule.Start();
            }
            // A None start rule is invoked right after subscribing, which begins the first cycle
            // inside Start.
            if (StartScriptRule is NoneScriptRule)
            {
                (StartScriptRule as NoneScriptRule).Invoke();
            }
        }



        public void Stop()
        {
            // Cleared first so that a later Start can accept start events again.
            _startRule = false;
            StartScriptRule.RuleInvoke -= StartInvoke;
            StartScriptRule.Stop();
            if (ExecuteType == ExecuteType.While)
            {
                StopScriptRule.RuleInvoke -= StopInvoke;
                StopScriptRule.Stop();
            }

            if (_timer != null)
            {
                // Errors while stopping the timer are swallowed, so Stop always completes.
                try
                {
                    _timer?.Stop();
                    _timer = null;
                }
                catch (Exception)
                {
                    
                }

            }
                

        }



        /// <summary>
        /// Copies the settings onto another strategy. The rules are passed through Clone and the
        /// target's setters, which rename and reparent them for a ScriptStrategy target.
        /// </summary>
        public void Clone(IScriptStrategy scriptStrategy)
        {
            scriptStrategy.ThreadNum = ThreadNum;
            var tempStartRule = (IScriptRule) StartScriptRule.Clone();
            scriptStrategy.StartScriptRule = tempStartRule;
            var tempStopRule = (IScriptRule) StopScriptRule.Clone();
            scriptStrategy.StopScriptRule = tempStopRule;
            scriptStrategy.ExecuteCount = ExecuteCount;
            scriptStrategy.ExecuteInterval = ExecuteInterval;
            scriptStrategy.ExecuteType = ExecuteType;
            scriptStrategy.ClassType = ClassType;
        }

        private void StartInvoke(object sender, EventArgs e)
        {
            // Re-entrancy guard: a start that arrives during an active cycle is dropped, not
            // queued.
            if (_startRule)
                return;
            _startRule = true;
            if (sender is ScriptsRule.EventSender)
            {
                _sender = sender as ScriptsRule.EventSender;
            }
            switch (ExecuteType)
            {
                // Runs once and clears the flag immediately, so the next start event can run
                // again.
                case ExecuteType.None:
                    (Parent as ProgramItem)?.ExecuteScript(_sender);
                    _startRule = false;
                    break;
                case ExecuteType.Count:
                case ExecuteType.While:
                    StartTimer();
                    break;
                case ExecuteType.Circulation:
                    break;
                default:
                    break;
            }
        }

        private void StartTimer()
        {
             // Passes ExecuteInterval and the current time to PreciseTimer, with TimerInvoke as
             // the callback.
             _timer = new PreciseTimer(ExecuteInterval, DateTime.Now, TimerInvoke);
        }


        private void TimerInvoke(DateTime dateTime)
        {
            (Parent as ProgramItem)?.ExecuteScript(_sender);
            // Example: with ExecuteCount 3, ticks 1 to 3 each run the script. On the third tick
            // the counter reaches 3 and is reset to 0, the timer stops and the flag clears. In
            // While mode every tick runs the script until StopInvoke ends the cycle.
            if (ExecuteType == ExecuteType.Count)
            {
                _executeCount += 1;
                if (_executeCount >= ExecuteCount)
                {
                    _executeCount = 0;
                    _timer?.Stop();
                    _timer = null;
                    _startRule = false;
                }
            }

        }

        /// <summary>
        /// Ends a While cycle; the next start event can then begin a new one.
        /// </summary>
        private void StopInvoke(object sender, EventArgs e)
        {
            
            _timer?.Stop();
            _timer = null;
            _startRule = false;
        }
    }
}
