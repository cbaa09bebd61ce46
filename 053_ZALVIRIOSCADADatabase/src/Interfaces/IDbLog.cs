using System;

namespace ZALVIRIO.SCADA.Database.Interfaces
{
    /// <summary>
    /// The log a database client and engine write to; DatabaseConfig can load one from
    /// LogProviderString, DatabaseLogger forwards to the program log.
    /// </summary>
    public interface IDbLog
    {
        void Trace(string message);
        void Debug(string message);
        void Info(string message);
        void Warn(string message);
        void WarnFormat(string format, params object[] args);
        void Error(string message);
        void Error(string message, Exception exception);
    }
}
