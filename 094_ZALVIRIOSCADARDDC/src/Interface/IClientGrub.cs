/*
 * Declares an empty partial IClientGrub and the two event argument types ClientGrub raises:
 * ConnectedArgs carries the new connection flag for ServiceConnect, and StateIsSameArgs carries
 * the project state for StateIsSameEvent.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.RDDC.Model;
using ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.SuperSocket.Message;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.RDDC.Interface
{
    public partial interface IClientGrub
    {
    }

    public class ConnectedArgs : EventArgs
    {
        public ConnectedArgs(bool connected)
        {
            Connected = connected;
        }

        public bool Connected { get; }
    }

    public class StateIsSameArgs : EventArgs
    {
        public StateIsSameArgs(ProjectState state)
        {
            State = state;
        }

        public ProjectState State { get; }
    }
}
