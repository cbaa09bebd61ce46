using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.RDDC.LogHelper;
using ZALVIRIO.SCADA.RDDC.Model;
using ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.SuperSocket.Message;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.RDDC.Interface
{
    /// <summary>
    /// Client side of the partner link: it polls the partner, reports connection changes, and
    /// reports when both states stay unchanged.
    /// </summary>
    public interface IClientGrub
    {
        /// <summary>
        /// connection state changed
        /// </summary>
        event EventHandler<ConnectedArgs> ServiceConnect;

        /// <summary>
        /// receive message
        /// </summary>
        event EventHandler<MessageArgs> MessageRecevied;

        /// <summary>
        /// connection state is same
        /// </summary>
        event EventHandler<StateIsSameArgs> StateIsSameEvent;

        /// <summary>
        /// running
        /// </summary>
        bool Running { get; }

        /// <summary>
        /// clientGrub Is Connect
        /// </summary>
        /// <returns></returns>
        bool IsConnected();

        /// <summary>
        /// {true} {null} {false}
        /// </summary>
        bool? Connected { get; }

        /// <summary>
        /// Set after a failed check so that the next tick builds a fresh socket client before
        /// testing again.
        /// </summary>
        bool LastFailed { get; set; }

        /// <summary>
        /// start SocketClient
        /// </summary>
        void Start();

        /// <summary>
        /// Pings the first local IP, not the partner, and waits up to ten seconds.
        /// </summary>
        bool TestHostReachabled();

        /// <summary>
        /// send message
        /// </summary>
        /// <param name="headers"></param>
        /// <param name="content"></param>
        void Send(Dictionary<string, string> headers, string content, AsyncCommandAction AsyncCommandAction);

        /// <summary>
        /// stop client
        /// </summary>
        void Stop();
    }

    /// <summary>
    /// Carries the new state of the partner link: true when reachable, false when lost.
    /// </summary>
    public class ConnectedArgs : EventArgs
    {
        public ConnectedArgs(bool connected)
        {
            Connected = connected;
        }

        public bool Connected { get; }
    }

    /// <summary>
    /// Carries the project state at the moment both sides were seen unchanged for too long.
    /// </summary>
    public class StateIsSameArgs : EventArgs
    {
        public StateIsSameArgs(ProjectState state)
        {
            State = state;
        }

        public ProjectState State { get; }
    }
}
