using NLog;
using System;

namespace MELLARIAUpdateCore.Helper
{
    /// <summary>
    /// 日志帮助
    /// </summary>
    public static class LogHelper
    {
        private static Logger _log;

        /// <summary>
        /// The logger is created on first use. Because GetCurrentClassLogger runs inside LogHelper,
        /// every message carries the LogHelper logger name, not the caller's.
        /// </summary>
        private static Logger log
        {
            get
            {
                if (_log == null)
                {
                    _log = NLog.LogManager.GetCurrentClassLogger();
                }
                return _log;
            }
        }

        /// <summary>
        /// 输出Info消息
        /// </summary>
        /// <param name="content"></param>
        public static void Info(string content)
        {
            log.Info(content);
        }

        /// <summary>
        /// 输出warning消息
        /// </summary>
        /// <param name="content"></param>
        public static void Warn(string content)
        {
            log.Warn(content);
        }

        /// <summary>
        /// 输出Erro消息
        /// </summary>
        /// <param name="content"></param>
        /// <param name="ex"></param>
        public static void Error(string content, Exception ex = null)
        {
            // ex may be null, so callers can log a plain message without an exception.
            log.Error(content, ex);
        }

        /// <summary>
        /// 输出Debug消息
        /// </summary>
        /// <param name="content"></param>
        /// <param name="ex"></param>
        public static void Debug(string content, Exception ex = null)
        {
            log.Debug(content, ex);
        }
    }
}
