using System;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Database.Interfaces;

namespace ZALVIRIO.SCADA.Database.Services
{
    /// <summary>
    /// Writes the database layer's log lines to the program log.
    /// </summary>
    public class DatabaseLogger : IDbLog
    {
        public static IDbLog CreateDatabaseLogger()
        {
            return new DatabaseLogger();
        }

        public void Trace(string message) => Logger.Trace(message);

        public void Debug(string message) => Logger.Debug(message);

        public void Info(string message) => Logger.Info(message);

        public void Warn(string message) => Logger.Warn(message);

        public void WarnFormat(string format, params object[] args) => Logger.Warn(string.Format(format, args));

        public void Error(string message) => Logger.Error(message);

        public void Error(string message, Exception exception) => Logger.Error(message + Environment.NewLine + exception);
    }
}
