/*
 * Runs one user program: a script plus the rules that decide when it runs, how its trigger data is
 * checked and how it is retried. Start looks up the shared ProgramServer, registers a dispatcher
 * for the strategy's thread number, and then starts the strategy and the retry counter. The
 * strategy calls back into ExecuteScript, which can gate the run on ParaCheckExpress (with the
 * event payload prepended) and then queues ScriptContent into the server's script pool through
 * Excute. CallBack can schedule one delayed rerun and then evaluates AccomplishExpress. HotUpdate
 * rebuilds every setting from a ProgramInfoModel and restarts the item, and GetProgramInfoModel
 * maps the item back into that model.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Program.IOT;
using ZALVIRIO.SCADA.Program.ScriptsRule;

namespace ZALVIRIO.SCADA.Program
{
    public class ProgramItem : BaseObject, IProgramItem
    {
        /// <summary>
        /// Guards the retry decision in CallBack. The lock covers only the checks and the
        /// scheduling; the delayed run and the counter increment happen later on a task, outside
        /// the lock.
        /// </summary>
        private readonly object objlock = new object();

        /// <summary>
        /// When false, Start and Stop return at once, so a disabled item never registers a
        /// dispatcher or starts its strategies.
        /// </summary>
        public bool Enable { get; set; }

        /// <summary>
        /// Set by Start and cleared by Stop. Excute reaches the pool through null-conditional
        /// access, so a run requested while this is null queues nothing.
        /// </summary>
        private ProgramServer _programServer;

        /// <summary>
        /// Holds the sender from the latest ExecuteScript call, so a retry in CallBack replays the
        /// run with that same event data.
        /// </summary>
        private ScriptsRule.EventSender _sender;

        /// <summary>
        /// Defaults to a new GUID formatted as 32 hex digits without hyphens. HotUpdate overwrites
        /// it from the model.
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString("N");

        public string Version { get; set; } = "1.0.0";

        public string ScriptContent { get; set; }

        public string TemplateLink { get; set; }

        private IScriptStrategy _scriptStrategy;
        public IScriptStrategy ScriptStrategy
        {
            // Lazily creates a default strategy parented to this item, so the getter never returns
            // null. The setter sets Parent on the value it is given, so it needs a non-null
            // argument.
            get => _scriptStrategy ?? (_scriptStrategy = new ScriptStrategy { Parent = this, Name = "Strategy" });
            set { _scriptStrategy = value; _scriptStrategy.Parent = this; }
        }

        private IRetry _Retry;
        public IRetry Retry
        {
            // Lazily creates a default retry object parented to this item; the setter reparents
            // the assigned value.
            get => _Retry ?? (_Retry = new RetryStrategy { Parent = this, Name = "Retry" });
            set { _Retry = value; _Retry.Parent = this; }
        }

        /// <summary>
        /// An empty value means no parameter check, and ExecuteScript then queues the script
        /// directly.
        /// </summary>
        public string ParaCheckExpress { get; set; } = "";

        /// <summary>
        /// Evaluated by CallBack; a false result is only logged.
        /// </summary>
        public string AccomplishExpress { get; set; }

        public ProgramItem()
        {
        }
        public override string ClassType
        {
            // Combines the type's full name and the assembly's module file name into one
            // "type,module" string. The setter discards any assignment, so the value is always
            // derived.
            get => typeof(ProgramItem).FullName + "," + typeof(ProgramItem).Assembly.ManifestModule.Name;
            set { }
        }

        public void Start()
        {
            if (!Enable)
                return;
            // Resolves the server from the project's object table by a fixed key. The as-cast
            // gives null if that key holds another type.
            _programServer = ServerHostManager.GetServerHost().Project.Objects["ProgramServer"] as ProgramServer;
            // Registration happens before ScriptStrategy.Start because a None start rule is
            // invoked inside that call and can queue a run for this ThreadNum immediately.
            _programServer.ScriptPoolManager.RegisterDispatcher(ScriptStrategy.ThreadNum);
            ScriptStrategy.Start();
            // Resets the retry counter to zero, so each start gets the full retry budget.
            Retry.Start();
        }

        public void Stop()
        {
            if (!Enable)
                return;
            ScriptStrategy.Stop();
            Retry.Stop();
            // Cleared after the strategies have stopped, so any later run request finds no server
            // and Excute skips it.
            _programServer = null;
        }

        /// <summary>
        /// Called by ScriptStrategy when its start rule or timer fires. It turns the event data
        /// into a string, optionally gates on ParaCheckExpress, and hands off to Excute.
        /// </summary>
        internal void ExecuteScript(ScriptsRule.EventSender eventSender)
        {
            string eventParatemer = string.Empty;
            // Stored even when null, so a later retry reuses whatever sender the latest run had.
            _sender = eventSender;

            if (eventSender != null)
            {
                // Custom event args already carry their payload as a string in ObjData. Any other
                // event data is serialised to JSON, so the check script always receives text.
                var tempData = eventSender.EventData as Common.Event.CustomEnventArg;
                if (tempData != null)
                {
                    eventParatemer = tempData?.ObjData;
                }
                else
                {
                    eventParatemer = JsonConvert.SerializeObject(eventSender.EventData);
                }
            }

            // With no check configured, the script runs immediately, including when eventSender is
            // null.
            if (string.IsNullOrEmpty(ParaCheckExpress))
            {
                Excute(eventSender);
                return;
            }
            string tmpParaCheckExpress = ParaCheckExpress.Trim();
            if (eventSender != null)
            {
                // Prefixes the check with an assignment line that holds the escaped payload. For
                // example, the payload a'b gives EventSender = 'a\'b', then a newline, then the
                // trimmed expression.
                tmpParaCheckExpress = $"EventSender = '{EscapeScriptString(eventParatemer)}'{Environment.NewLine}" + ParaCheckExpress.Trim();
            }
            IProject project = Common.ServerHostManager.GetServerHost().Project;
            // Without a project the check cannot be evaluated, so the run is skipped rather than
            // performed unchecked.
            if (project == null)
                return;
            try
            {
                object result = project.ScriptManager.Execute(tmpParaCheckExpress, project);

                // Only a boolean true runs the script. False, null or any non-boolean result skips
                // it without a log entry.
                if (result is bool)
                {
                    bool tempResult = (bool)result;
                    if (tempResult)
                    {
                        Excute(eventSender);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors in the check script are logged as warnings and the run is skipped; they
                // do not propagate back to the strategy.
                Logger.Warn(string.Concat(FullName, "参数校验出错,错误信息:", ex.Message));
            }

        }

        /// <summary>
        /// Post-run hook. A rerun is scheduled only when retry is enabled, ExecuteType is None,
        /// CanExcute allows it and StuffScript evaluates true. AccomplishExpress is evaluated
        /// afterwards in every case.
        /// </summary>
        public void CallBack()
        {
            IProject project = Common.ServerHostManager.GetServerHost().Project;
            lock (objlock)
            {
                if (Retry.Enabled)
                {
                    // Retries apply only to single-shot programs, so the timed Count and While
                    // modes never reach the retry path.
                    if (ScriptStrategy?.ExecuteType == ExecuteType.None)
                    {
                        if (Retry.CanExcute())
                        {
                            if (!string.IsNullOrEmpty(Retry?.StuffScript))
                            {
                                // StuffJugde returns false for an empty script or a script error,
                                // so a broken condition means no retry.
                                if (StuffJugde(Retry?.StuffScript))
                                {
                                    // The rerun runs on a pool task, so the caller is not blocked
                                    // for Interval. Example: with Interval 3000 and Count 2, a
                                    // qualifying callback queues the script again about 3 s later.
                                    // Once two increments have happened, CanExcute returns false.
                                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                                    {
                                        Thread.Sleep(Retry.Interval);
                                        Excute(_sender);
                                        // The increment comes after the run is queued, so the
                                        // RetryCount shown in the log line includes the current
                                        // retry.
                                        Retry.Excute();
                                        Logger.Info($"{FullName} 第{Retry.RetryCount}次重试");
                                        // An optional script run after each retry. Errors in it
                                        // are logged as warnings and do not stop the task.
                                        var tempScript = Retry.LogScript.Trim();
                                        if (project != null && !string.IsNullOrEmpty(tempScript))
                                        {
                                            try
                                            {
                                                project.ScriptManager.Execute(tempScript, project);
                                            }
                                            catch (Exception ex)
                                            {
                                                Logger.Warn(FullName + "参数校验出错,错误信息:" + ex.Message);
                                            }
                                        }
                                    });
                                   
                                }
                            }
                        }
                    }
                }
            }

            // This part runs on every callback, whether or not a retry was scheduled.
            if (string.IsNullOrEmpty(AccomplishExpress))
                return;
            try
            {
                object result = project.ScriptManager.Execute(AccomplishExpress, project);
                // Only a boolean false logs a completion failure; non-boolean results are ignored.
                if (result is bool)
                {
                    bool tempResult = (bool)result;
                    if (!tempResult)
                    {
                        Logger.Info(FullName + " 完成规则失败");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(FullName + "完成规则出错,错误信息:" + ex.Message);
            }
           

        }

        /// <summary>
        /// Queues ScriptContent into the pool for ThreadNum under this item's FullName, together
        /// with the event sender. Pool errors are logged instead of thrown.
        /// </summary>
        private void Excute(ScriptsRule.EventSender eventSender)
        {
            try
            {
                _programServer?.ScriptPoolManager?.AddScriptCopntent(ScriptStrategy.ThreadNum, FullName, ScriptContent, eventSender);
            }
            catch (Exception ex)
            {
                Logger.Warn("Excute Sript:" + Name + " error:" + ex.Message);
            }
        }

        /// <summary>
        /// Escapes backslashes first, so the escapes added afterwards are not doubled; then it
        /// escapes single quotes, CR and LF, keeping the payload on one line inside a single-quoted
        /// literal. For example, C:\x'y becomes C:\\x\'y. Null or empty input is returned
        /// unchanged.
        /// </summary>
        private static string EscapeScriptString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>
        /// Evaluates the retry condition script. An empty script gives false. A script error, or a
        /// non-boolean result that fails the cast, is caught and also gives false.
        /// </summary>
        private bool StuffJugde(string script)
        {
            bool stuffJugde = true;
            IProject project = Common.ServerHostManager.GetServerHost().Project;
            bool result = false;
            try
            {
                if (string.IsNullOrEmpty(script))
                    return false;
                result = (bool)project.ScriptManager.Execute(script, project);
                return stuffJugde && result;
            }
            catch (Exception ex)
            {
                Logger.Warn(FullName + "重试判断条件出错,错误信息:" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Replaces the configuration in place and restarts the item. The name check runs before
        /// anything is stopped, so a rejected rename leaves the item running as before.
        /// </summary>
        internal void HotUpdate(ProgramInfoModel programInfoModel)
        {
            {
                // A rename is rejected when a sibling in the parent ProgramGroup already has the
                // new name. Keeping the same name skips that lookup.
                if (programInfoModel.Name != Name && (Parent as ProgramGroup)[programInfoModel.Name] != null)
                {
                    throw new Exception("已存在用户编程名称:" + programInfoModel.Name + ",更新失败");
                }
            }

            // The old strategies are stopped before they are replaced, which unsubscribes their
            // rules and stops any running timer.
            ScriptStrategy?.Stop();
            Retry?.Stop();

            Enable = programInfoModel.Enable;
            Id = programInfoModel.Id;
            Name = programInfoModel.Name;
            ScriptContent = programInfoModel.ScriptContent;
            Version = programInfoModel.Version;
            ParaCheckExpress = programInfoModel.ParaCheckExpress;
            AccomplishExpress = programInfoModel.AccomplishExpress;
            Description = programInfoModel.Description;

            // The Expression mode gets an ExpressionScriptRule with the model's expression and
            // condition. Any other mode, Event included, gets a NoneScriptRule.
            var scriptStrategy = new ScriptStrategy
            {
                ExecuteType = programInfoModel.ExecuteType,
                ThreadNum = programInfoModel.ThreadNum,
                ExecuteCount = programInfoModel.ExecuteCount,
                ExecuteInterval = programInfoModel.ExecuteInterval
            };
            if (programInfoModel.StartScriptMode == ScriptsRule.ScriptConditionMode.Expression)
            {
                scriptStrategy.StartScriptRule = new ScriptsRule.ExpressionScriptRule
                {
                    Expression = programInfoModel.StartExpression,
                    ConditionType = programInfoModel.StartConditionType
                };
            }
            else
            {
                scriptStrategy.StartScriptRule = new ScriptsRule.NoneScriptRule();
            }
            if (programInfoModel.StopScriptMode == ScriptsRule.ScriptConditionMode.Expression)
            {
                scriptStrategy.StopScriptRule = new ScriptsRule.ExpressionScriptRule
                {
                    Expression = programInfoModel.StopExpression,
                    ConditionType = programInfoModel.StopConditionType
                };
            }
            else
            {
                scriptStrategy.StopScriptRule = new ScriptsRule.NoneScriptRule();
            }
            // The property setters reparent the new objects to this item. The new RetryStrategy
            // starts with its counter at zero.
            ScriptStrategy = scriptStrategy;
            Retry = new RetryStrategy
            {
                Enabled = programInfoModel.RetryEnabled,
                Count = programInfoModel.Count,
                Interval = programInfoModel.Interval,
                StuffScript = programInfoModel.StuffScript,
                LogScript = programInfoModel.LogScript
            };
            Logger.Info(FullName + " 热更新启动");
            // Start checks the new Enable flag, so a hot update that disables the item leaves it
            // stopped.
            Start();
        }

        /// <summary>
        /// Inverse of HotUpdate. For non-Expression rules, the expression is empty and the
        /// condition defaults to is_Equal. Parent must be set to fill ParentPath.
        /// </summary>
        public ProgramInfoModel GetProgramInfoModel()
        {
            return new ProgramInfoModel()
            {
                Id = Id,
                Version = Version,
                Name = Name,
                ParentPath = Parent.FullName,
                Enable = Enable,
                ScriptContent = ScriptContent,
                ParaCheckExpress = ParaCheckExpress,
                AccomplishExpress = AccomplishExpress,
                Description = Description,
                ExecuteType = ScriptStrategy.ExecuteType,
                ExecuteCount = ScriptStrategy.ExecuteCount,
                ExecuteInterval = ScriptStrategy.ExecuteInterval,
                ThreadNum = ScriptStrategy.ThreadNum,
                StartScriptMode = ScriptStrategy.StartScriptRule.ScriptMode,
                StartExpression = ScriptStrategy.StartScriptRule.ScriptMode == ScriptConditionMode.Expression ? (ScriptStrategy.StartScriptRule as ExpressionScriptRule).Expression : "",
                StartConditionType = ScriptStrategy.StartScriptRule.ScriptMode == ScriptConditionMode.Expression ? (ExpressionConditionType)(ScriptStrategy.StartScriptRule as ExpressionScriptRule).ConditionType : ExpressionConditionType.is_Equal,

                StopScriptMode = ScriptStrategy.StopScriptRule.ScriptMode,
                StopExpression = ScriptStrategy.StopScriptRule.ScriptMode == ScriptConditionMode.Expression ? (ScriptStrategy.StopScriptRule as ExpressionScriptRule).Expression : "",
                StopConditionType = ScriptStrategy.StopScriptRule.ScriptMode == ScriptConditionMode.Expression ? (ExpressionConditionType)(ScriptStrategy.StopScriptRule as ExpressionScriptRule).ConditionType : ExpressionConditionType.is_Equal,
                RetryEnabled = Retry.Enabled,
                Count = Retry.Count,
                Interval = Retry.Interval,
                StuffScript = Retry.StuffScript,
                LogScript = Retry.LogScript
            };
        }
    }
}
