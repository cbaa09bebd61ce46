/*
 * NLog target that forwards each event above Debug to the shared WsLogClient as a SignalRMsg. The
 * message carries the level name, the raw timestamp, a second-precision timestamp string and the
 * message text; Trace and Debug are dropped.
 */
using System;
using NLog;
using NLog.Targets;

namespace ZALVIRIO.SCADA.Common.Log
{
    /// <summary>
    /// 自定义NLog Target
    /// </summary>
    public class SrTarget: TargetWithLayout
    {
        protected override void Write(LogEventInfo logEvent)
        {
            base.Write(logEvent);
            Layout.Render(logEvent);
            //发送消息
            SignalRMsg signalRMsg = new SignalRMsg();
            signalRMsg.Level = logEvent.Level.ToString();
            signalRMsg.TimeStamp = logEvent.TimeStamp;
            // The raw message is sent, not the layout output.
            signalRMsg.Message = logEvent.Message;
            signalRMsg.TimeStampStr = logEvent.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss");
            if (logEvent.Level != LogLevel.Trace && logEvent.Level != LogLevel.Debug)
            {
                // Nothing is sent while LoggerBase.WsLogClient is null.
                LoggerBase.WsLogClient?.SendLog(signalRMsg);
            }
        }
    }
    public class SignalRMsg
    {
        public string Level { get; set; }
        public DateTime TimeStamp { get; set; }
        public string TimeStampStr { get; set; }
        public string Message { get; set; }
    }
}
