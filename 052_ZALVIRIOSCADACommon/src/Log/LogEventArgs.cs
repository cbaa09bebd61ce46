using System;

namespace ZALVIRIO.SCADA.Common.Log
{
    /// <summary>
    /// One log line as raised by LoggerBase.LogChanged.
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        public string Content { get; set; }
        public string LogLevel { get; set; }
        public DateTime TriggerTime { get; set; }
        public string LogSource { get; set; }
        public string Type { get; set; }
    }
}
