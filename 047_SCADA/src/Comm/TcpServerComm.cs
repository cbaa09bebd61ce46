/*
 * Channel for a device that connects in to a shared TcpServer. Assigning TcpServer subscribes this
 * channel's endpoint. When the server sees a matching client, whether already connected or new, it
 * calls BeginConnect. BeginConnect takes the oldest live socket through GetSocket, registers the
 * session so the server stops reading it, and starts this channel's own receive. OnUnConnected
 * asks the server to close that session.
 */
using System.Net.Sockets;
using System.Linq;
using System;

namespace SCADA.Comm
{
    /// <summary>
    /// Tcp服务器通道
    /// </summary>
    [System.ComponentModel.DisplayName("TCP服务器")]
    [System.ComponentModel.Description("本机作为TCP服务器,设备作为TCP客户端,不指定设备及端口则任意IP和端口都能被接收")]
    public class TcpServerComm : BaseSocketComm
    {
        /// <summary>
        /// Null until assigned, and GetNewSocket returns null while it is.
        /// </summary>
        private TcpServer? _TcpServer;

        /// <summary>
        /// Tcp服务器,默认监听IP为任意 127.0.0.1 和 本机网卡地址
        /// </summary>
        public TcpServer TcpServer
        {
            get
            {
                return _TcpServer;
            }
            set
            {
                // Assigning the same server again does nothing; a different one gets this
                // SessionInfo subscribed.
                if (value != this._TcpServer)
                {
                    _TcpServer = value;
                    _TcpServer?.Subscribe(SessionInfo);
                }
            }
        }

        /// <summary>
        /// The actual client port, learned at connect and shown in CommInfo when Port is 0.
        /// </summary>
        private int remotePort;


        /// <summary>
        /// Endpoint text of the claimed socket, the same key the server's Session dictionary uses.
        /// </summary>
        private string SessionID { get; set; }
        private SocketSessionInfo SessionInfo { get; set; }

        /// <summary>
        /// Does nothing more when no matching live client exists.
        /// </summary>
        internal override void BeginConnect()
        {
            OnBeginConnect();
            Socket = GetNewSocket();
            if (Socket != null)
            {
                OnConnected();
                // This is a full-buffer receive, unlike the server's zero-byte wait, because this
                // channel now reads the socket itself.
                Socket!.BeginReceive(SocketBuff, 0, SocketBuff.Length, SocketFlags.None, new AsyncCallback(SocketReceived), Socket);
                ConnectState = ConnectStates.Connected;
                RemotePoint = (System.Net.IPEndPoint)Socket.RemoteEndPoint!;
                LocalPoint = (System.Net.IPEndPoint)Socket.LocalEndPoint!;
                // IPAddress becomes the client's real address, and later GetSocket calls use it.
                IPAddress = RemotePoint.Address.ToString();
                remotePort = RemotePoint.Port;
                OnCommInfoChanged();
                OnPropertyChanged("CommInfo");
            }
        }

        /// <summary>
        /// Tcp服务器
        /// </summary>
        /// <param name="ipAddress">监听的IP地址</param>
        /// <param name="port">监听的端口</param>
        public TcpServerComm(string ipAddress, int port) : base(ipAddress, port, ProtocolType.Tcp)
        {
            // The GUID gives the subscription its own ID. Port is kept as given, with 0 meaning
            // any client port.
            SessionInfo = new SocketSessionInfo() { SessionID = System.Guid.NewGuid().ToString(), IpAddress = IPAddress, Port = port, TcpServerComm = this };
        }

        internal override void OnCommInfoChanged()
        {
            // Example: with Port 0, client port 50123, listen port 502, timeout 1000 and interval
            // 100, the text ends ":50123,502(1000,100)". Without a server, the listen part shows
            // 0.
            CommInfo = $"{IPAddress}:{(Port == 0 ? remotePort : Port)},{TcpServer?.ListenPort ?? 0}({RespondTimeOut},{MinInterval})";
        }

        /// <summary>
        /// Tcp服务器
        /// </summary>
        /// <param name="ipAddress">监听的IP地址</param>
        /// <param name="port">监听的端口</param>
        /// <param name="ef">报文结束符</param>
        [System.Obsolete("已被 TcpServerComm(string ipAddress, int port, ResponseInfo responseInfo) 取代")]
        public TcpServerComm(string ipAddress, int port, CommEndFlag? ef = null) : this(ipAddress, port)
        {
            // A null flag leaves EFs untouched.
            if (ef != null)
            {
                EFs = new System.Collections.Generic.List<CommEndFlag>() { ef };
            }
        }

        /// <summary>
        /// Tcp服务器
        /// </summary>
        /// <param name="ipAddress">监听的IP地址</param>
        /// <param name="port">监听的端口</param>
        /// <param name="responseInfo">报文结束符</param>
        public TcpServerComm(string ipAddress, int port, ResponseInfo responseInfo) : this(ipAddress, port)
        {
            ResponseInfos = new System.Collections.Generic.List<ResponseInfo>() { responseInfo };
        }

        /// <summary>
        /// Tcp服务器
        /// </summary>
        /// <param name="ipAddress">监听的IP地址</param>
        /// <param name="port">监听的端口</param>
        /// <param name="responseInfos">报文结束符</param>
        public TcpServerComm(string ipAddress, int port, System.Collections.Generic.IEnumerable<ResponseInfo> responseInfos) : this(ipAddress, port)
        {
            ResponseInfos = responseInfos.Select(t => t).ToList();
        }

        /// <summary>
        /// Closes and removes only the session this channel claimed.
        /// </summary>
        public override void OnUnConnected()
        {
            TcpServer?.CloseSocket(SessionID);
        }

        /// <summary>
        /// 获得Tcp客户端连接(没有客户端,则为null)
        /// </summary>
        /// <returns></returns>
        protected override Socket? GetNewSocket()
        {
            var socket = TcpServer?.GetSocket(IPAddress, Port);
            if (socket != null)
            {
                SessionID = socket.RemoteEndPoint!.ToString()!;
                // Claiming the session stops the server's own receive loop for it.
                TcpServer!.Register(SessionID);
            }
            return socket;
        }
    }
}
