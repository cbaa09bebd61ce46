// Stand-in for Cyretix.As.Oib.Common's logger (outside code, not served by any registry): the members the OIB
// client parts call, writing formatted lines to System.Diagnostics.Trace.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace Cyretix.As.Oib.Common.Proxy.Logging
{
    public static class Logger
    {
        // The callers spell the levels many ways; the spellings of one level share its value.
        public enum LogLevel
        {
            Prolix = 0, Verbose = 0, Debug = 0, Low = 1, Normal = 1, Info = 1, Notice = 1, notice = 1, RUNTIME = 1,
            High = 2, Warn = 2, WARN = 2, Warning = 2, WARNING = 2,
            Error = 3, ERROR = 3, error = 3, Err = 3, Failed = 3, FAIL = 3, CATCH = 3, Exception = 3, EXCEPTION = 3, Exc = 3,
            Critical = 4, CRITICAL = 4, FastCritical = 4, PrettyCritical = 4, Fatal = 5, FatalIntegrationError = 5
        }

        public static LogLevel MinimumLevel = LogLevel.Normal;
        public static bool IsDebugEnabled => MinimumLevel <= LogLevel.Debug;
        public static string Empty => string.Empty;
        public static int CurrentThreadId => Thread.CurrentThread.ManagedThreadId;
        public static string CurrentProcessAndThreadInfo => Environment.ProcessId + "/" + CurrentThreadId;

        public static string GetInvariantString(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);

        public static void DoLog(string format, params object[] args) => Write(LogLevel.Debug, format, args);
        public static void DoLog(LogLevel level, string format, params object[] args) => Write(level, format, args);
        public static void DoLog(string message, LogLevel level, params object[] args) => Write(level, message, args);
        public static void Raw(string message, LogLevel level = LogLevel.Normal) => Write(level, message, null);

        private static void Write(LogLevel level, string format, object[] args)
        {
            if (level < MinimumLevel) return;
            string text = format ?? string.Empty;
            if (args != null && args.Length > 0)
            {
                try { text = string.Format(CultureInfo.InvariantCulture, text, args); }
                catch (FormatException) { text = text + " " + string.Join(" ", args); }
            }
            Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " [" + level + "] " + text);
        }
    }
}
