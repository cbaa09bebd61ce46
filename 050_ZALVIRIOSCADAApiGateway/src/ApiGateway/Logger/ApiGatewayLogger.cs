/*
 * Logs each message twice: once to the console as a level label plus a local-time stamp, and once
 * to a wrapped LoggerBase as the bare text. Every level (Debug, Error, Fatal, Info, Warn, Trace)
 * offers the same shapes: a plain message, a message with an exception, and Format overloads that
 * run string.Format before writing. GetDataTimeLog builds the stamped text, which only ever goes
 * to the console, so the two sinks never receive identical strings. The instance keeps no state
 * beyond the backing logger, and the five Is*Enabled checks all report true.
 */
namespace ApiGateway.Logger
{
    using ZALVIRIO.SCADA.ApiCommon;
    using ZALVIRIO.SCADA.Common.Log;
    using System;

    public class ApiGatewayLogger : ILog
    {
        /// <summary>
        /// Console line layout: the level label, a colon and a space, then the stamped text, so
        /// label INFO with text [ts] started prints as INFO: [ts] started.
        /// </summary>
        private const string m_MessageTemplate = "{0}: {1}";

        /// <summary>
        /// Second sink; each level method forwards to the LoggerBase method of the same level name,
        /// without the label or the timestamp.
        /// </summary>
        private readonly LoggerBase _logger;
        /// <summary>
        /// Labels used only for the console copy; the backing logger picks its level by which of
        /// its methods is called.
        /// </summary>
        private const string m_Debug = "DEBUG";
        private const string m_Error = "ERROR";
        private const string m_Fatal = "FATAL";
        private const string m_Info = "INFO";
        private const string m_Warn = "WARN";
        private const string m_Trace = "Trace";
        /// <summary>
        /// Factory that wraps Logger.Log and hands it back through the ILog interface.
        /// </summary>
        public static ILog CreateGatewayLogger()
        {
            return new ApiGatewayLogger(Logger.Log);
        }

        /// <summary>
        /// Prefixes text with the local time in brackets in yy-MM-dd HH:mm:ss form (two-digit year,
        /// 24-hour clock, no milliseconds).
        /// </summary>
        public string GetDataTimeLog(string log)
        {
            return string.Format("[{0}] {1}", DateTime.Now.ToString("yy-MM-dd HH:mm:ss"), log);
        }

        public ApiGatewayLogger(LoggerBase logger)
        {
            this._logger = logger;
        }

        /// <summary>
        /// Returns true unconditionally, as do the other Is*Enabled properties, so callers that
        /// check a level before building a costly message never skip that work.
        /// </summary>
        public bool IsDebugEnabled
        {
            get { return true; }
        }
        public bool IsErrorEnabled
        {
            get
            {
                return true;
            }
        }
        public bool IsFatalEnabled
        {
            get
            {
                return true;
            }
        }
        public bool IsInfoEnabled
        {
            get
            {
                return true;
            }
        }
        public bool IsWarnEnabled
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// A null message throws a NullReferenceException at ToString before anything is written,
        /// so the later Convert.ToString never receives null.
        /// </summary>
        public void Debug(object message)
        {
            var log = GetDataTimeLog(message.ToString());
            Console.WriteLine(m_MessageTemplate, m_Debug, log);
            _logger.Debug(Convert.ToString(message));
        }


        /// <summary>
        /// The console copy is the message, a line break, then the exception's Message and
        /// StackTrace joined directly; the backing copy is the exception's ToString, a line break,
        /// then the message. A null exception throws at exception.Message, while a null message
        /// just becomes empty in the concatenation.
        /// </summary>
        public void Debug(object message, Exception exception)
        {
            var log = GetDataTimeLog(message + Environment.NewLine + exception.Message
                                     + exception.StackTrace);
            Console.WriteLine(m_MessageTemplate, m_Debug, log);
            _logger.Debug(string.Join(Environment.NewLine, exception, message));
        }

        /// <summary>
        /// The text is formatted once for the console and again for the backing logger, so each
        /// argument's ToString runs twice; a format naming {1} with only one argument throws
        /// FormatException before either sink is written.
        /// </summary>
        public void DebugFormat(string format, object arg0)
        {
            var log = GetDataTimeLog(string.Format(format, arg0));
            Console.WriteLine(m_MessageTemplate, m_Debug, log);
            _logger.Debug(string.Format(format, arg0));
        }

        /// <summary>
        /// In this overload the console copy carries the formatted text without the timestamp
        /// prefix.
        /// </summary>
        public void DebugFormat(string format, params object[] args)
        {
            var log = GetDataTimeLog(string.Format(format, args));
            Console.WriteLine(m_MessageTemplate, m_Debug, string.Format(format, args));
            _logger.Debug(string.Format(format, args));
        }

        /// <summary>
        /// The provider shapes both written copies, for example an invariant culture keeps a
        /// decimal point in {0:F2} output whatever the thread culture is.
        /// </summary>
        public void DebugFormat(IFormatProvider provider, string format, params object[] args)
        {
            var log = GetDataTimeLog(string.Format(format, args));
            Console.WriteLine(m_MessageTemplate, m_Debug, string.Format(provider, format, args));
            _logger.Debug(string.Format(provider, format, args));
        }

        public void DebugFormat(string format, object arg0, object arg1)
        {
            var log = GetDataTimeLog(string.Format(format, arg0, arg1));
            Console.WriteLine(m_MessageTemplate, m_Debug, log);
            _logger.Debug(string.Format(format, arg0, arg1));
        }

        public void DebugFormat(string format, object arg0, object arg1, object arg2)
        {
            var log = GetDataTimeLog(string.Format(format, arg0, arg1, arg2));
            Console.WriteLine(m_MessageTemplate, m_Debug, log);
            _logger.Debug(string.Format(format, arg0, arg1, arg2));
        }

        /// <summary>
        /// Same flow as Debug(object): the stamped, labelled console line first, then the bare text
        /// to the backing Error method.
        /// </summary>
        public void Error(object message)
        {
            var log = GetDataTimeLog(message.ToString());
            Console.WriteLine(m_MessageTemplate, m_Error, log);
            _logger.Error(Convert.ToString(message));
        }

        /// <summary>
        /// The backing copy puts the exception text first and the message after it, as every level
        /// here does except Info.
        /// </summary>
        public void Error(object message, Exception exception)
        {
            var log = GetDataTimeLog(message + Environment.NewLine + exception.Message
                                     + exception.StackTrace);
            Console.WriteLine(m_MessageTemplate, m_Error, log);
            _logger.Error(string.Join(Environment.NewLine, exception, message));
        }

        public void ErrorFormat(string format, object arg0)
        {
            var log = GetDataTimeLog(string.Format(format, arg0));
            Console.WriteLine(m_MessageTemplate, m_Error, log);
            _logger.Error(string.Format(format, arg0));
        }

        public void ErrorFormat(string format, params object[] args)
        {
            var log = GetDataTimeLog(string.Format(format, args));
            Console.WriteLine(m_MessageTemplate, m_Error, log);
            _logger.Error(string.Format(format, args));
        }

        /// <summary>
        /// Here the provider is also applied to the stamped console text, not just to the backing
        /// copy.
        /// </summary>
        public void ErrorFormat(IFormatProvider provider, string format, params object[] args)
        {
            var log = GetDataTimeLog(string.Format(provider, format, args));
            Console.WriteLine(m_MessageTemplate, m_Error, log);
            _logger.Error(string.Format(provider, format, args));
        }

        public void ErrorFormat(string format, object arg0, object arg1)
        {
            var log = GetDataTimeLog(string.Format(format, arg0, arg1));
            Console.WriteLine(m_MessageTemplate, m_Error, log);
            _logger.Error(string.Format(format, arg0, arg1));
        }

        public void ErrorFormat(string format, object arg0, object arg1, object arg2)
        {
            var log = GetDataTimeLog(string.Format(format, arg0, arg1, arg2));
            Console.WriteLine(m_MessageTemplate, m_Error, log);
            _logger.Error(string.Format(format, arg0, arg1, arg2));
        }

        /// <summary>
        /// Fatal only labels and forwards the text; it neither stops the process nor rethrows.
        /// </summary>
        public void Fatal(object message)
        {
            var log = GetDataTimeLog(message.ToString());
            Console.WriteLine(m_MessageTemplate, m_Fatal, log);
            _logger.Fatal(Convert.ToString(message));
        }

        public void Fatal(object message, Exception exception)
        {
            var log = GetDataTimeLog(message + Environment.NewLine + exception.Message
                                     + exception.StackTrace);
            Console.WriteLine(m_MessageTemplate, m_Fatal, log);
            _logger.Fatal(string.Join(Environment.NewLine, exception, message));
        }

        public void FatalFormat(string format, object arg0)
        {
            var log = GetDataTimeLog(string.Format(format, arg0));
            Console.WriteLine(m_MessageTemplate, m_Fatal, log);
            _logger.Fatal(string.Format(format, arg0));
        }

        public void FatalFormat(string format, params object[] args)
        {
            var log = GetDataTimeLog(string.Format(format, args));
            Console.WriteLine(m_MessageTemplate, m_Fatal, log);
            _logger.Fatal(string.Format(format, args));
        }

        public void FatalFormat(IFormatProvider provider, string format, params object[] args)
        {
            var log = GetDataTimeLog(string.Format(provider, format, args));
            Console.WriteLine(m_MessageTemplate, m_Fatal, log);
            _logger.Fatal(string.Format(provider, format, args));
        }

        public void FatalFormat(string format, object arg0, object arg1)
        {
            var log = GetDataTimeLog(string.Format(format, arg0, arg1));
            Console.WriteLine(m_MessageTemplate, m_Fatal, log);
            _logger.Fatal(string.Format(format, arg0, arg1));
        }

        public void FatalFormat(string format, object arg0, object arg1, object arg2)
        {
            var log = GetDataTimeLog(string.Format(format, arg0, arg1, arg2));
            Console.WriteLine(m_MessageTemplate, m_Fatal, log);
            _logger.Fatal(string.Format(format, arg0, arg1, arg2));
        }

        public void Info(object message)
        {
            var log = GetDataTimeLog(message.ToString());
            Console.WriteLine(m_MessageTemplate, m_Info, log);
            _logger.Info(Convert.ToString(message));
        }

        /// <summary>
        /// Info alone puts the message first and the exception's ToString on the following line in
        /// the backing copy.
        /// </summary>
        public void Info(object message, Exception exception)
        {
            var log = GetDataTimeLog(message + Environment.NewLine + exception.Message
                                     + exception.StackTrace);
            Console.WriteLine(m_MessageTemplate, m_Info, log);
            _logger.Info(string.Join(Environment.NewLine, message, exception));
        }

        public void InfoFormat(string format, object arg0)
        {
            var log = GetDataTimeLog(string.Format(format, arg0));
            Console.WriteLine(m_MessageTemplate, m_Info, log);
            _logger.Info(string.Format(format, arg0));
        }

        public void InfoFormat(string format, params object[] args)
        {
            var log = GetDataTimeLog(string.Format(format, args));
            Console.WriteLine(m_MessageTemplate, m_Info, log);
            _logger.Info(string.Format(format, args));
        }

        public void InfoFormat(IFormatProvider provider, string format, params object[] args)
        {
            var log = GetDataTimeLog(string.Format(provider, format, args));
            Console.WriteLine(m_MessageTemplate, m_Info, log);
            _logger.Info(string.Format(provider, format, args));
        }

        public void InfoFormat(string format, object arg0, object arg1)
        {
            var log = GetDataTimeLog(string.Format(format, arg0, arg1));
            Console.WriteLine(m_MessageTemplate, m_Info, log);
            _logger.Info(string.Format(format, arg0, arg1));
        }

        public void InfoFormat(string format, object arg0, object arg1, object arg2)
        {
            var log = GetDataTimeLog(string.Format(format, arg0, arg1, arg2));
            Console.WriteLine(m_MessageTemplate, m_Info, log);
            _logger.Info(string.Format(format, arg0, arg1, arg2));
        }

        /// <summary>
        /// Same two-write flow, routed to the backing Warn method with the WARN label.
        /// </summary>
        public void Warn(object message)
        {
            var log = GetDataTimeLog(message.ToString());
            Console.WriteLine(m_MessageTemplate, m_Warn, log);
            _logger.Warn(Convert.ToString(message));
        }

        public void Warn(object message, Exception exception)
        {
            var log = GetDataTimeLog(message + Environment.NewLine + exception.Message
                                     + exception.StackTrace);
            Console.WriteLine(m_MessageTemplate, m_Warn, log);
            _logger.Warn(string.Join(Environment.NewLine, exception, message));
        }

        public void WarnFormat(string format, object arg0)
        {
            var log = GetDataTimeLog(string.Format(format, arg0));
            Console.WriteLine(m_MessageTemplate, m_Warn, log);
            _logger.Warn(string.Format(format, arg0));
        }

        public void WarnFormat(string format, params object[] args)
        {
            var log = GetDataTimeLog(string.Format(format, args));
            Console.WriteLine(m_MessageTemplate, m_Warn, log);
            _logger.Warn(string.Format(format, args));
        }

        public void WarnFormat(IFormatProvider provider, string format, params object[] args)
        {
            var log = GetDataTimeLog(string.Format(provider, format, args));
            Console.WriteLine(m_MessageTemplate, m_Warn, log);
            _logger.Warn(string.Format(provider, format, args));
        }

        public void WarnFormat(string format, object arg0, object arg1)
        {
            var log = GetDataTimeLog(string.Format(format, arg0, arg1));
            Console.WriteLine(m_MessageTemplate, m_Warn, log);
            _logger.Warn(string.Format(format, arg0, arg1));
        }

        public void WarnFormat(string format, object arg0, object arg1, object arg2)
        {
            var log = GetDataTimeLog(string.Format(format, arg0, arg1, arg2));
            Console.WriteLine(m_MessageTemplate, m_Warn, log);
            _logger.Warn(string.Format(format, arg0, arg1, arg2));
        }

        /// <summary>
        /// Trace has no matching IsTraceEnabled property in this class; its console label is
        /// written as Trace.
        /// </summary>
        public void Trace(object message)
        {
            var log = GetDataTimeLog(message.ToString());
            Console.WriteLine(m_MessageTemplate, m_Trace, log);
            _logger.Trace(Convert.ToString(message));
        }

        public void Trace(object message, Exception exception)
        {
            var log = GetDataTimeLog(message + Environment.NewLine + exception.Message
                                     + exception.StackTrace);
            Console.WriteLine(m_MessageTemplate, m_Trace, log);
            _logger.Trace(string.Join(Environment.NewLine, exception, message));
        }

        /// <summary>
        /// A null format string makes string.Format throw ArgumentNullException here and in the
        /// other Format overloads, before anything is written.
        /// </summary>
        public void TraceFormat(string format, object arg0, object arg1)
        {
            var log = GetDataTimeLog(string.Format(format, arg0, arg1));
            Console.WriteLine(m_MessageTemplate, m_Trace, log);
            _logger.Trace(string.Format(format, arg0, arg1));
        }

        public void TraceFormat(IFormatProvider provider, string format, params object[] args)
        {
            var log = GetDataTimeLog(string.Format(provider, format, args));
            Console.WriteLine(m_MessageTemplate, m_Trace, log);
            _logger.Trace(string.Format(provider, format, args));
        }

        public void TraceFormat(string format, params object[] args)
        {
            var log = GetDataTimeLog(string.Format(format, args));
            Console.WriteLine(m_MessageTemplate, m_Trace, log);
            _logger.Trace(string.Format(format, args));
        }

        public void TraceFormat(string format, object arg0)
        {
            var log = GetDataTimeLog(string.Format(format, arg0));
            Console.WriteLine(m_MessageTemplate, m_Trace, log);
            _logger.Trace(string.Format(format, arg0));
        }

        /// <summary>
        /// Three-argument form; a format naming an index above {2} throws FormatException as in the
        /// other overloads.
        /// </summary>
        public void TraceFormat(string format, object arg0, object arg1, object arg2)
        {
            var log = GetDataTimeLog(string.Format(format, arg0, arg1, arg2));
            Console.WriteLine(m_MessageTemplate, m_Trace, log);
            _logger.Trace(string.Format(format, arg0, arg1, arg2));
        }
    }
}
