using System.Net.Sockets;
using System.Linq;

namespace SCADA.Comm
{
    /// <summary>
    /// Tcp客户端通道
    /// </summary>
    [System.ComponentModel.DisplayName("TCP客户端")]
    [System.ComponentModel.Description("本机作为TCP客户端,设备作为TCP服务端")]
    public class TcpComm : BaseSocketComm
    {
        /// <summary>
        /// Tcp客户端
        /// </summary>
        /// <param name="ipAddress">远程IP地址</param>
        /// <param name="port">远程端口</param>
        public TcpComm(string ipAddress, int port) : base(ipAddress, port, ProtocolType.Tcp) { }

        /// <summary>
        /// Tcp客户端
        /// </summary>
        /// <param name="ipAddress">远程IP地址</param>
        /// <param name="port">远程端口</param>
        /// <param name="ef">报文结束符</param>
        [System.Obsolete("CommEndFlag 已被Response 取代")]
        public TcpComm(string ipAddress, int port, CommEndFlag ef) : base(ipAddress, port, ProtocolType.Tcp)
        {
            // The single end flag is wrapped in a list because EFs holds a list of flags.
            EFs = new System.Collections.Generic.List<CommEndFlag>() { ef };
        }

        /// <summary>
        /// Tcp客户端
        /// </summary>
        /// <param name="ipAddress">远程IP地址</param>
        /// <param name="port">远程端口</param>
        /// <param name="responseInfo">响应</param>
        public TcpComm(string ipAddress, int port, ResponseInfo responseInfo) : base(ipAddress, port, ProtocolType.Tcp)
        {
            ResponseInfos = new System.Collections.Generic.List<ResponseInfo>() { responseInfo };
        }

        /// <summary>
        /// Tcp客户端
        /// </summary>
        /// <param name="ipAddress">远程IP地址</param>
        /// <param name="port">远程端口</param>
        /// <param name="responseInfos">响应</param>
        public TcpComm(string ipAddress, int port, System.Collections.Generic.IEnumerable<ResponseInfo> responseInfos) : base(ipAddress, port, ProtocolType.Tcp)
        {
            // Select(t => t).ToList() copies the sequence into a new list, so later changes to the
            // caller's collection are not seen here.
            ResponseInfos = responseInfos.Select(t => t).ToList();
        }

        /// <summary>
        /// 获得新的通信Socket
        /// </summary>
        /// <returns></returns>
        protected override Socket GetNewSocket()
        {
            // ReceiveTimeout is taken from RespondTimeOut at creation, so changing RespondTimeOut
            // afterwards only affects sockets created after the change.
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
            {
                ReceiveTimeout = RespondTimeOut
            };
            try
            {
                socket.Connect(IPAddress, Port);
                if (socket.Connected)
                {
                    // Keepalive is only turned on after a successful connect, so a dead peer is
                    // detected by probes (the 30000 and 10000 are passed as the idle and interval
                    // arguments) rather than only when the next send fails.
                    // IOControl(KeepAliveValues) is Windows-only (PlatformNotSupportedException elsewhere),
                    // so other systems set the same idle time and probe interval (in seconds) as options.
                    if (System.OperatingSystem.IsWindows())
                        SocketEx.KeepAlive(socket, 1, 30000, 10000);
                    else
                    {
                        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                        socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveTime, 30);
                        socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveInterval, 10);
                    }
                    return socket;
                }
            }
            catch (System.Exception)
            { }
            // Reached when Connect throws or leaves the socket unconnected; the socket is disposed
            // and null is returned, so callers must treat null as "not connected" and retry later.
            socket.Dispose();
            return null;
        }
    }
}
