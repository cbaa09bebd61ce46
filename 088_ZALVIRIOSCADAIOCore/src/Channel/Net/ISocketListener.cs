namespace ZALVIRIO.SCADA.IOCore.Channel.Net
{
    using System;
    using System.Net;
    using System.Net.Sockets;

    /// <summary>
    /// Raised for socket and handler failures. Listening goes on after reported receive errors.
    /// </summary>
    public delegate void ErrorHandler(object source, Exception e);

    /// <summary>
    /// 接受到新客户端时的处理委托
    /// </summary>
    public delegate void NewClientAcceptHandler(object source, Socket client, object state);

    /// <summary>
    /// A listener bound to one local endpoint that raises an event per accepted client or per
    /// received datagram.
    /// </summary>
    public interface ISocketListener
    {
        /// <summary>
        /// The receive buffer size in bytes. The UDP listener treats zero or less as 2048.
        /// </summary>
        int NetReceiveBufferSize {
            get;
            set;

        }

        IPEndPoint LocalIpEndPoint {
            get;
            set;
        }

        /// <summary>
        /// Gets the port which listener is bound on
        /// gets -1 if it's not bound yet
        /// </summary>
        int ListenPort {
            get;
        }

        /// <summary>
        /// Only TCP uses the pending-connection queue length; the UDP listener ignores it.
        /// </summary>
        int BackLog {
            get;
            set;
        }

        /// <summary>
        /// Fixed by the concrete listener type rather than by configuration.
        /// </summary>
        SocketMode SocketMode { get; }

        /// <summary>
        /// Gets the listen socket.
        /// </summary>
        Socket ListenSocket { get; }

        /// <summary>
        /// Starts this listener.
        /// </summary>
        bool Start();

        /// <summary>
        /// Stops this Listener.
        /// </summary>
        void Stop();

        /// <summary>
        /// Occurs when a new client was accepted
        /// </summary>
        event NewClientAcceptHandler NewClientAccepted;

        /// <summary>
        /// Occurs when listener errors
        /// </summary>
        event ErrorHandler Error;
        
        /// <summary>
        /// Occurs when listener is being cloesd
        /// </summary>
        event EventHandler Stopped;
    }

    /// <summary>
    /// Socket通信模式
    /// </summary>
    public enum SocketMode { Tcp, Udp }
}
