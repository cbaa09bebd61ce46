/*
 * Gives a static front end for logging. The static constructor runs before any first use: it picks
 * a log directory (a fixed absolute path on Linux, otherwise LocalLogPath from the system
 * configuration), creates it if needed, and initialises the shared LoggerBase with the app
 * domain's friendly name. Every level method and forwarding setting then passes straight to that
 * instance. The exception helpers ignore null and log the exception's ToString text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using NLog;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.SystemConfiguration;

namespace ZALVIRIO.SCADA.Common.Log
{
    public static class Logger
    {

        /// <summary>
        /// The one shared LoggerBase that every static method here writes through. It is assigned
        /// in the static constructor, so it is ready before any member of this class runs.
        /// </summary>
        public static LoggerBase Log;

        static Logger()
        {
            Log = new LoggerBase();


            string logPath = null;
            if (RuntimeEnvironment.IsLinux())
            {
                logPath = @"/MELLARIAData/logs";
            }
            else
            {
                // Reads the system configuration singleton, so that configuration must load before
                // the first log call on non-Linux hosts.
                logPath = SystemConfigService.GetInstance().SystemConfig.LogConfig.LocalLogPath;
            }

            // CreateDirectory also builds any missing parent directories, so a nested configured
            // path works on first start.
            if (!Directory.Exists(logPath))
            {
                Directory.CreateDirectory(logPath);
            }

            // The log directory must exist by this point, because InitNLog receives it as its
            // target location.
            Log.InitNLog(AppDomain.CurrentDomain.FriendlyName, logPath);
        }
       
        #region 中间层
        public static void Trace(string content)
        {
            Log.Trace(content);
        }

        public static void Debug(string content)
        {
            Log.Debug(content);
        }

        public static void Info(string content)
        {
            Log.Info(content);
        }

        public static void Warn(string content)
        {
            Log.Warn(content);
        }

        public static void Error(string content)
        {
            Log.Error(content);
        }

        /// <summary>
        /// Logs at Error level, exactly like ErrorException; a null exception writes nothing.
        /// </summary>
        public static void Exception(Exception exception)
        {
            if (exception == null)
            {
                return;
            }
            Log.Error(exception.ToString());
        }

        public static void Fatal(string content)
        {
            Log.Fatal(content);
        }

        public static void ErrorException(Exception exception)
        {
            if (exception == null)
            {
                return;
            }
            Log.Error(exception.ToString());
        }

        /// <summary>
        /// Same null rule as the Error helpers, but writes at Warn level.
        /// </summary>
        public static void WarnException(Exception exception)
        {
            if (exception == null)
            {
                return;
            }

            Log.Warn(exception.ToString());
        }

        // NOTE：临时调试无法修改代码的情况
        // TraceMessage默认情况下称方法名字
        public static void TraceMessage(string message,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "",
            [CallerLineNumber] int sourceLineNumber = 0)
        {
            Log.Trace($"{message}|{memberName}|{sourceFilePath}|{sourceLineNumber}");
        }
        
        #endregion
        
        #region loki日志转发相关

        public static void EnableLokiLogLevels(List<LogLevel> levels)
        {
            Log.EnableLokiLogLevels(levels);
        }

        public static void EnableLokiLogLevels(List<string> levels)
        {
            Log.EnableLokiLogLevels(levels);
        }

        public static void DisableLokiLogAllLevels()
        {
            Log.DisableLokiLogAllLevels();
        }

        public static void UpdateLokiUri(string uri)
        {
            Log.UpdateLokiUri(uri);
        }

        /// <summary>
        /// 设置转发Loki的entity_id
        /// </summary>
        /// <param name="entity_id"></param>
        public static void SetLoki(string entity_id)
        {
            Log.SetLoki(entity_id);
        }

        #endregion
    }

}
