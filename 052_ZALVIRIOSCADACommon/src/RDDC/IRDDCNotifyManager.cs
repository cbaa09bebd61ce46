/*
 * Takes switch notifications through NotifySwitch and exposes an event carrying RDDC notify info.
 */
using System;

namespace ZALVIRIO.SCADA.Common.RDDC
{
    public interface IRDDCNotifyManager
    {
        event EventHandler<RDDCNotifyInfoEventArgs> RDDCNotifyInfoEvent;

        void NotifySwitch(IRDDCNotifyInfo info);


    }
}
