using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.IOCore.Trace
{
    /// <summary>
    /// The IO drivers' log: drivers write through Log.Logger, the program's one NLog logger.
    /// </summary>
    public static class Log
    {
        public static LoggerBase Logger => ZALVIRIO.SCADA.Common.Log.Logger.Log;
    }
}
