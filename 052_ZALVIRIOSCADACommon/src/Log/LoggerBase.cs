/*
 * Wraps one NLog logger. InitNLog builds a fresh configuration with daily text files plus an
 * SrTarget, and the level methods raise LogChanged for in-process listeners before writing to
 * NLog. A Loki target can be added later through SetLoki, which names its rule LokiRule and its
 * buffer lokiBuffering. EnableLokiLogLevels, DisableLokiLogAllLevels and UpdateLokiUri look these
 * up by those names in LogManager.Configuration, so SetLoki must run after InitNLog and before
 * them. SetLoki and GetLogEventInfo aside, the public methods catch their own failures, writing
 * them to InternalLog.txt or to the logger.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Loki;
using NLog.Targets;
using NLog.Targets.Wrappers;
using ZALVIRIO.SCADA.Common.SystemConfiguration;
using ZALVIRIO.SCADA.EventBus.Log;
using SystemTask = System.Threading.Tasks.Task;

#endregion

namespace ZALVIRIO.SCADA.Common.Log
{
    public class LoggerBase
    {
        /// <summary>
        /// Raised synchronously on the logging thread for every message from Trace up, before any
        /// NLog rule filtering applies.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<LogEventArgs> LogChanged;

        /// <summary>
        /// When set before InitNLog, log files go into a subfolder of this name under the reference
        /// path.
        /// </summary>
        public static string ProjectName { get; set; }

        private ConcurrentDictionary<string, string> LokiLabels { get; set; }

        /// <summary>
        /// Shared by every SrTarget; while null, SrTarget forwards nothing.
        /// </summary>
        public static IWsLogClient WsLogClient { get; set; }

        protected void FireLogChangged(string logLevel, string message)
        {
            // Copying the delegate first keeps a concurrent unsubscribe from nulling it between
            // the check and the call.
            EventHandler<LogEventArgs> tmp = LogChanged;
            if (tmp != null)
            {
                //兼容旧日志捕获第一条报错时 将时间作为message的第一项导致此处出现null异常
                string[] logrows = message.Split(':');
                string content = message;
                DateTime triggerTime;
                // A message shaped like yyyy-MM-dd HH:mm:ss: text splits on ':' into at least four
                // pieces. The first three rejoin to the timestamp, which becomes TriggerTime. The
                // pieces from index 3 on are rejoined with ':' and left-trimmed, so colons inside
                // the text survive. A message such as Pump: stopped gives only two pieces, so the
                // whole message is the content and the time is now.
                if (logrows.Length > 3 &&
                    DateTime.TryParse(logrows[0] + ":" + logrows[1] + ":" + logrows[2], out triggerTime))
                {
                    content = string.Join(":", logrows, 3, logrows.Length - 3).TrimStart(' ');
                }
                else
                {
                    triggerTime = DateTime.Now;
                }

                string source = Environment.MachineName;
                LogEventArgs args = new LogEventArgs
                {
                    Content = content, LogLevel = logLevel, TriggerTime = triggerTime, LogSource = source,Type = "SystemLog"
                };
                tmp(this, args);
            }
        }
        protected NLog.Logger Logger { get; set; }

        protected LoggingConfiguration Configuration { get; set; }

        public NLog.Logger GetLogger()
        {
            return Logger;
        }

        /// <summary>
        /// Replaces the whole global NLog configuration, so targets added earlier, including a Loki
        /// target, are dropped. With an empty referencePath it returns at once and Logger stays
        /// unset.
        /// </summary>
        public void InitNLog(string name, string referencePath)
        {
            try
            {
                if (string.IsNullOrEmpty(referencePath))
                {
                    return;
                }

                // IsSeparateDetailLog decides where Debug and Trace go: false puts them in the
                // daily file with the other levels, true sends them to a separate _Detail file
                // with its own retention.
                bool isDebug = SystemConfigService.GetInstance().SystemConfig.LogConfig.IsSeparateDetailLog;
                // ${shortdate} makes NLog start a new file each day; MaxArchiveFiles caps how many
                // old files are kept, taken from LogCacheTime.
                FileTarget fileTarget = new FileTarget
                {
                    Name = "file",
                    FileName = string.IsNullOrEmpty(ProjectName)
                        ? Path.Combine(referencePath, "${shortdate}.slog")
                        : Path.Combine(referencePath, ProjectName, "${shortdate}.slog"),
                    Layout = Layout.FromString(
                        "${longdate}|${logger}|${level:upperCase=true}|${machinename}|${ProcessName}|${ThreadId}|${callsite:skipFrames=2:IncludeNamespace=false}|${message}"),
                    MaxArchiveFiles = SystemConfigService.GetInstance().SystemConfig.LogConfig.LogCacheTime,
                    Encoding = System.Text.Encoding.UTF8
                };
                LoggingRule infoRule = new LoggingRule
                {
                    LoggerNamePattern = "*"
                };
                infoRule.Targets.Add(fileTarget);
                infoRule.EnableLoggingForLevel(LogLevel.Info);
                infoRule.EnableLoggingForLevel(LogLevel.Warn);
                infoRule.EnableLoggingForLevel(LogLevel.Error);
                infoRule.EnableLoggingForLevel(LogLevel.Fatal);

                if (!isDebug)
                {
                    infoRule.EnableLoggingForLevel(LogLevel.Debug);
                    infoRule.EnableLoggingForLevel(LogLevel.Trace);
                }
                LoggingConfiguration configu = new LoggingConfiguration();
                configu.LoggingRules.Add(infoRule);

                if (isDebug)
                {
                    FileTarget debugFileTarget = new FileTarget
                    {
                        Name = "debugFile",
                        FileName = string.IsNullOrEmpty(ProjectName)
                            ? Path.Combine(referencePath, "${shortdate}_Detail.slog")
                            : Path.Combine(referencePath, ProjectName, "${shortdate}_Detail.slog"),
                        Layout = Layout.FromString(
                            "${longdate}|${logger}|${level:upperCase=true}|${machinename}|${ProcessName}|${ThreadId}|${callsite:skipFrames=2:IncludeNamespace=false}|${message}"),
                        MaxArchiveFiles = SystemConfigService.GetInstance().SystemConfig.LogConfig
                            .DetailLogCacheTime,
                        Encoding = System.Text.Encoding.UTF8
                    };
                    LoggingRule debugRule = new LoggingRule
                    {
                        LoggerNamePattern = "*"
                    };
                    debugRule.Targets.Add(debugFileTarget);
                    debugRule.EnableLoggingForLevel(LogLevel.Debug);
                    debugRule.EnableLoggingForLevel(LogLevel.Trace);
                    configu.LoggingRules.Add(debugRule);
                }
                // Every level from Trace up reaches SrTarget through its own rule; SrTarget itself
                // drops Trace and Debug before sending.
                var target = new SrTarget
                {
                    Layout = Layout.FromString(
                        "${longdate}|${logger}|${level:upperCase=true}|${machinename}|${ProcessName}|${ThreadId}|${callsite:skipFrames=2:IncludeNamespace=false}|${message}"),
                    Name = "SrTarget"
                };
                configu.AddTarget(target);
                LoggingRule targetrule = new LoggingRule("*", LogLevel.Trace, target);
                configu.LoggingRules.Add(targetrule);
                
                // The configuration must be in place before GetLogger so the logger is bound to
                // these rules. The same NLog logger is then handed to the event bus's Logger, so
                // both write through one pipeline.
                LogManager.Configuration = configu;
                Logger = LogManager.GetLogger(name);
                ZALVIRIO.SCADA.EventBus.Log.Logger.SetLog(Logger);
                Configuration = configu;
            }
            catch (Exception er)
            {
                // Relative path, so the file lands in the process's current working directory.
                File.AppendAllText("InternalLog.txt", er.Message + Environment.NewLine + er.StackTrace + Environment.NewLine);
            }

        }



        /// <summary>
        ///     Loki配置
        /// </summary>
        /// <param name="entity_id">日志标签</param>
        public void SetLoki(string entity_id)
        {
            // Adds to the configuration InitNLog installed rather than building a new one, so the
            // file and SrTarget rules stay in place.
            LoggingConfiguration lokiConfiguration = LogManager.Configuration;

            // The endpoint is not filled in here; it is set afterwards through UpdateLokiUri.
            var lokiTarget = new LokiTarget
            {
                Endpoint = "" //配置文件中修改
            };
            lokiTarget.Labels.Add(new LokiTargetLabel()
                { Name = "machinename", Layout = "${machinename}" });
            lokiTarget.Labels.Add(new LokiTargetLabel()
                { Name = "system", Layout = "${logger}" });
            // The level label reads the Lev event property, which GetLogEventInfo sets; events
            // written without it carry no level value for this label.
            lokiTarget.Labels.Add(new LokiTargetLabel()
                { Name = "level", Layout = "${event-properties:item=Lev}" });
            lokiTarget.Labels.Add(
                new LokiTargetLabel() { Name = "entity_id", Layout = entity_id });
            lokiTarget.Layout = Layout.FromString(
                "${longdate}|${level:upperCase=true}|${machinename}|${logger}|${message}");
            lokiTarget.Name = "loki";

            //使用内存目标包装Loki
            var memoryWrapper = new BufferingTargetWrapper();
            memoryWrapper.WrappedTarget = lokiTarget;
            // Up to 1000 events are held and sent together. A FlushTimeout of 1000 ms pushes a
            // partial buffer out after a second without new events.
            memoryWrapper.BufferSize = 1000;
            memoryWrapper.FlushTimeout = 1000;
            memoryWrapper.Name = "lokiBuffering";

            lokiConfiguration.AddTarget(memoryWrapper);
            LoggingRule lokirule = new LoggingRule("*");
            // DisableLoggingForLevels(Trace, Fatal) clears the whole range, so the rule starts
            // with no levels and sends nothing to Loki until EnableLokiLogLevels turns some on.
            lokirule.DisableLoggingForLevels(LogLevel.Trace, LogLevel.Fatal);
            lokirule.RuleName = "LokiRule";
            lokirule.Targets.Add(memoryWrapper);
            lokiConfiguration.LoggingRules.Add(lokirule);

            // Pushes the changed rules to loggers that were already created, such as Logger.
            LogManager.ReconfigExistingLoggers();
        }
        /// <summary>
        /// 创建日志事件，设置Lev属性供Loki标签使用
        /// </summary>
        public LogEventInfo GetLogEventInfo(NLog.LogLevel level, string msg)
        {

            // Attaches the Lev property that the Loki level label reads. Logger must already be
            // set by InitNLog, since its name is copied onto the event.
            var info = new LogEventInfo();
            info.Properties["Lev"] = level.ToString();
            info.Message = msg;
            info.Level = level;
            info.LoggerName = Logger.Name;
            return info;
        }



        //记录日志
        public void Trace(string message)
        {
            // Each level method follows the same order: listeners are notified first, then NLog
            // writes. If Logger is unset, the exception from GetLogEventInfo is appended to
            // InternalLog.txt after listeners have already seen the message.
            try
            {
                FireLogChangged(LogLevel.Trace.ToString(), message);
                LogEventInfo eventInfo= GetLogEventInfo(NLog.LogLevel.Trace, message);
                Logger.Trace(eventInfo);
            }
            catch (Exception er)
            {
                File.AppendAllText("InternalLog.txt", er.Message + Environment.NewLine + er.StackTrace + Environment.NewLine);
            }
        }

        public void Debug(string message)
        {
            try
            {
                FireLogChangged(LogLevel.Debug.ToString(), message);
                LogEventInfo eventInfo = GetLogEventInfo(NLog.LogLevel.Debug, message);
                Logger.Debug(eventInfo);
            }
            catch (Exception er)
            {
                File.AppendAllText("InternalLog.txt", er.Message + Environment.NewLine + er.StackTrace + Environment.NewLine);
            }
        }

        public void Info(string message)
        {
            try
            {
                FireLogChangged(LogLevel.Info.ToString(), message);
                LogEventInfo eventInfo = GetLogEventInfo(NLog.LogLevel.Info, message);
                Logger.Info(eventInfo);
            }
            catch (Exception er)
            {
                File.AppendAllText("InternalLog.txt", er.Message + Environment.NewLine + er.StackTrace + Environment.NewLine);
            }
        }

        public void Warn(string message)
        {
            try
            {
                FireLogChangged(LogLevel.Warn.ToString(), message);
                LogEventInfo eventInfo = GetLogEventInfo(NLog.LogLevel.Warn, message);
                Logger.Warn(eventInfo);
            }
            catch (Exception er)
            {
                File.AppendAllText("InternalLog.txt", er.Message + Environment.NewLine + er.StackTrace + Environment.NewLine);
            }
        }

        public void Error(string message)
        {
            try
            {
                FireLogChangged(LogLevel.Error.ToString(), message);
                LogEventInfo eventInfo = GetLogEventInfo(NLog.LogLevel.Error, message);
                Logger.Error(eventInfo);
            }
            catch (Exception er)
            {
                File.AppendAllText("InternalLog.txt", er.Message + Environment.NewLine + er.StackTrace + Environment.NewLine);
            }
        }

        public void Fatal(string message)
        {
            try
            {
                FireLogChangged(LogLevel.Fatal.ToString(), message);
                LogEventInfo eventInfo = GetLogEventInfo(NLog.LogLevel.Fatal, message);
                Logger.Fatal(eventInfo);
            }
            catch (Exception er)
            {
                File.AppendAllText("InternalLog.txt", er.Message + Environment.NewLine + er.StackTrace + Environment.NewLine);
            }
        }


        /// <summary>
        /// Disposes every target in the configuration this instance built, then clears it so a
        /// second call returns at the first check.
        /// </summary>
        protected void Close()
        {
            if (Configuration == null)
            {
                return;
            }
            try
            {
                foreach (Target target in Configuration.AllTargets)
                {
                    target.Dispose();
                }
            }
            catch (Exception)
            {
                //无处写入
            }
            Configuration = null;
        }



        /// <summary>
        /// 开启日志上报功能，必须先初始化loki：SetLoki函数
        /// </summary>
        public void EnableLokiLogLevels(List<NLog.LogLevel> levels)
        {
            // A null or empty list leaves the current Loki rule untouched.
            if (levels == null || levels.Count == 0)
            {
                return;
            }
            try
            {
                LoggingConfiguration lokiConfiguration = LogManager.Configuration;

                // Both are found by the names SetLoki gave them; without SetLoki the rule is
                // missing and only a warning is logged.
                var rule = lokiConfiguration.FindRuleByName("LokiRule");
                var buffer = (BufferingTargetWrapper)lokiConfiguration.FindTargetByName("lokiBuffering");
                if (rule == null)
                {
                    Logger.Warn("loki日志没有初始化，启动loki日志失败");
                }
                else
                {
                    // The old rule is removed and a new one is built with just the requested
                    // levels, so earlier levels are replaced, not added to. For example, calling
                    // with Error after Info and Warn leaves only Error going to Loki. The existing
                    // buffering wrapper is reattached.
                    lokiConfiguration.LoggingRules.Remove(rule);
                    //NLog加载模板有问题，设定上报日志等级需要从新初始化LokiRule
                    rule = new LoggingRule();
                    rule.RuleName = "LokiRule";
                    rule.LoggerNamePattern = "*";
                    foreach (var item in levels)
                    {
                        rule.EnableLoggingForLevel(item);
                    }

                    rule.Targets.Add(buffer);
                    lokiConfiguration.LoggingRules.Add(rule);
                }

                LogManager.ReconfigExistingLoggers();
            }
            catch (Exception er)
            {
                Logger.Error(er.ToString());
            }
        }
        /// <summary>
        /// 开启日志上报功能，必须先初始化loki：SetLoki函数
        /// </summary>
        public void EnableLokiLogLevels(List<string> levels)
        {
            try
            {
                List<NLog.LogLevel> logs = new List<NLog.LogLevel>();
                var ls = GetLogLevels();
                if (levels?.Count > 0)
                {
                    foreach (var item in levels)
                    {
                        // Names are matched case-insensitively through GetLogLevels: "Warn"
                        // becomes "warn" and maps to LogLevel.Warn. Unknown names are skipped, and
                        // if none match, the existing rule is left as it is.
                        if (ls.TryGetValue(item.ToLower(), out var value))
                        {
                            logs.Add(value);
                        }
                    }
                    if (logs?.Count > 0)
                    {
                        EnableLokiLogLevels(logs);
                    }
                }
            }
            catch (Exception er)
            {
                Logger.Error(er.ToString());
            }
        }


        /// <summary>
        /// 关闭日志上报功能，目前设定Trace-Fatal为关闭
        /// </summary>
        public void DisableLokiLogAllLevels()
        {
            // Rebuilds LokiRule with the full Trace–Fatal range disabled, the same state SetLoki
            // starts with, and keeps the buffering target attached so a later EnableLokiLogLevels
            // can reuse it.
            try
            {
                LoggingConfiguration lokiConfiguration = LogManager.Configuration;

                var rule = lokiConfiguration.FindRuleByName("LokiRule");
                var buffer = (BufferingTargetWrapper)lokiConfiguration.FindTargetByName("lokiBuffering");
                if (rule == null)
                {
                    Logger.Warn("loki日志没有初始化，启动loki日志失败");
                }
                else
                {
                    lokiConfiguration.LoggingRules.Remove(rule);
                    //NLog加载模板有问题，设定上报日志等级需要从新初始化LokiRule
                    rule = new LoggingRule();
                    rule.RuleName = "LokiRule";
                    rule.LoggerNamePattern = "*";
                    rule.DisableLoggingForLevels(LogLevel.Trace, LogLevel.Fatal);

                    rule.Targets.Add(buffer);
                    lokiConfiguration.LoggingRules.Add(rule);
                }

                LogManager.ReconfigExistingLoggers();
            }
            catch (Exception er)
            {
                Logger.Error(er.ToString());
            }
        }

        public void UpdateLokiUri(string uri)
        {
            try
            {
                // Reaches the LokiTarget through the buffering wrapper SetLoki created; before
                // SetLoki the lookup finds nothing and the resulting exception is only logged.
                var buffer = (BufferingTargetWrapper)LogManager.Configuration.FindTargetByName("lokiBuffering");
                var target = (LokiTarget)(buffer).WrappedTarget;
                target.Endpoint = uri;
                LogManager.ReconfigExistingLoggers();
            }
            catch (Exception er)
            {
                Logger.Error(er.ToString());
            }
        }

        /// <summary>
        /// Builds a new map on each call; keys are lower-case, which is why callers lower-case
        /// names before looking them up.
        /// </summary>
        public Dictionary<string,LogLevel> GetLogLevels()
        {
            return new Dictionary<string, LogLevel>()
            {
                {"info",LogLevel.Info },
                {"debug",LogLevel.Debug},
                {"trace",LogLevel.Trace},
                {"error",LogLevel.Error},
                {"warn",LogLevel.Warn},
                {"fatal",LogLevel.Fatal},
            };
        }
    }
}
