/*
 * Wraps Logger with four level methods that prefix each message with "RDDC" and the current
 * managed thread id, then hand the same text to an optional external callback.
 */
using ZALVIRIO.SCADA.Common.Log;
using System;

namespace ZALVIRIO.SCADA.RDDC.Common
{
    public static class LoggerHelper
    {
        /// <summary>
        /// Public hook that anyone may set; when it is null, messages go only to Logger.
        /// </summary>
        public static Action<string> _externalMonitor;
        public static void Trace(string content)
        {
            content = Decorate(content);
            Logger.Trace(content);
            _externalMonitor?.Invoke(content);            
        }
        public static void Debug(string content)
        {
            content = Decorate(content);
            Logger.Debug(content);
            _externalMonitor?.Invoke(content);
        }
        public static void Info(string content)
        {
            content = Decorate(content);
            Logger.Info(content);
            _externalMonitor?.Invoke(content);
        }
        public static void Warn(string content)
        {
            content = Decorate(content);
            Logger.Warn(content);
            _externalMonitor?.Invoke(content);
        }

        /// <summary>
        /// The thread id is right-aligned to width 2: thread 7 and content "x" give "RDDC  7 x".
        /// </summary>
        static string Decorate(string content)
        {
            return $"RDDC {System.Threading.Thread.CurrentThread.ManagedThreadId,2} {content}";
        }
    }
}
