/*
 * Relays RDDC switch notifications to RDDCNotifyInfoEvent subscribers, but only while the project
 * reports that it is running; RDDCNotifyInfoEventArgs wraps the notification for the event.
 */
using System;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Common.RDDC
{
    public class RDDCNotifyManager : IRDDCNotifyManager, IDisposable
    {
        public event EventHandler<RDDCNotifyInfoEventArgs> RDDCNotifyInfoEvent;

        private readonly IProject _project;
        
        public RDDCNotifyManager(IProject project)
        {
            _project = project;
        }

        public void NotifySwitch(IRDDCNotifyInfo info)
        {
            // While the project is not running the call does nothing: nothing is logged, no event
            // is raised, and the notification is not queued.
            var eventArgs = new RDDCNotifyInfoEventArgs(info);
            if (_project.IsRunning)
            {
                Logger.Trace(string.Format("Notify switch RDDC: name: {0}, trigger: {1}, reason: {2}", info.ModuleName,
                    info.Trigger, info.Reason));
                RDDCNotifyInfoEvent?.Invoke(this,eventArgs);
            }
        }

        public void Dispose()
        {
        }
    }

    public class RDDCNotifyInfoEventArgs : EventArgs
    {
        public IRDDCNotifyInfo RDDCNotifyInfo { get; set; }

        public RDDCNotifyInfoEventArgs(IRDDCNotifyInfo info)
        {
            RDDCNotifyInfo = info;
        }
    }
}
