/*
 * Static wrapper over an NLog logger that SetLog supplies. Until a logger is set, or after null is
 * set, every call does nothing because of the null-conditional calls.
 */
using System;
using NLog;

namespace ZALVIRIO.SCADA.EventBus.Log
{
    public class Logger
    {
        /// <summary>
        /// Shared by all callers, so SetLog replaces it for the whole process.
        /// </summary>
        protected static NLog.Logger Log;
        public static void SetLog(NLog.Logger logger)
        {
            Log = logger;
        }

        public static void Trace(string content)
        {
            Log?.Trace(content);
        }

        public static void Debug(string content)
        {
            Log?.Debug(content);
        }

        public static void Info(string content)
        {
            Log?.Info(content);
        }

        public static void Warn(string content)
        {
            Log?.Warn(content);
        }

        public static void Error(string content)
        {
            Log?.Error(content);
        }

        /// <summary>
        /// Writes the full exception text at Error level and ignores null. ErrorException behaves
        /// the same, and WarnException uses Warn level.
        /// </summary>
        public static void Exception(Exception exception)
        {
            if (exception == null)
            {
                return;
            }
            Log?.Error(exception.ToString());
        }

        public static void Fatal(string content)
        {
            Log?.Fatal(content);
        }


        public static void ErrorException(Exception exception)
        {
            if (exception == null)
            {
                return;
            }
            Log?.Error(exception.ToString());
        }

        public static void WarnException(Exception exception)
        {
            if (exception == null)
            {
                return;
            }
            Log?.Warn(exception.ToString());
        }

    }
}
