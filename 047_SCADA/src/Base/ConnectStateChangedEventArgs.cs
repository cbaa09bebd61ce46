using System;
using SCADA.Comm;

namespace SCADA
{
    public class ConnectStateChangedEventArgs : EventArgs
    {
        public ConnectStates ConnectState { get; set; }

        public string Reason { get; set; }
    }
}
