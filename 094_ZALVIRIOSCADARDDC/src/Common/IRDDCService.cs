/*
 * Primary or standby service contract exposing running, connection and project state plus
 * ServiceOperation events.
 */
using ZALVIRIO.SCADA.Common;
using System;

namespace ZALVIRIO.SCADA.RDDC.Common
{
    public interface IRDDCService
    {
        event EventHandler<ServiceOperationArgs> ServiceOperation;
        bool Running { get; }
        bool IsConnected { get; }
        void Start();
        void Stop();
        ProjectState State { get; }
    }
}
