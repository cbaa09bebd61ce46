/*
 * UDP channel in one of two modes. With a non-zero LocalPort, it binds that port on all local
 * addresses to receive datagrams. Otherwise it connects to the remote endpoint so that sends have
 * a default target. The constructors set only the response rules and LocalPort, and GetNewSocket
 * returns null on any failure.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace SCADA.Comm
{
    /// <summary>
    /// UDP客户端通道
    /// </summary>
    [System.ComponentModel.DisplayName("UDP客户端")]
    [System.ComponentModel.Description("采用UDP通信通道")]
    public class UdpComm : BaseSocketComm
    {
        /// <summary>
        /// UDP
        /// </summary>
        /// <param name="ipAddress">远程IP地址</param>
        /// <param name="port">远程端口</param>
        public UdpComm(string ipAddress, int port) : base(ipAddress, port, ProtocolType.Udp) { }

        /// <summary>
        /// UDP客户端
        /// </summary>
        /// <param name="ipAddress">远程IP地址</param>
        /// <param name="port">远程端口</param>
        /// <param name="ef">报文结束符</param>
        [System.Obsolete("已被 UdpComm(string ipAddress, int port, ResponseInfo responseInfo) 取代")]
        public UdpComm(string ipAddress, int port, CommEndFlag ef) : base(ipAddress, port, ProtocolType.Udp)
        {
            // This constructor sets the end flag rules only, not ResponseInfos or LocalPort.
            EFs = new System.Collections.Generic.List<CommEndFlag>() { ef };
        }

        /// <summary>
        /// UDP客户端
        /// </summary>
        /// <param name="ipAddress">远程IP地址</param>
        /// <param name="port">远程端口</param>
        /// <param name="responseInfo">响应</param>
        public UdpComm(string ipAddress, int port, ResponseInfo responseInfo) : this(ipAddress, port)
        {
            // This path leaves LocalPort unset here, so the connect mode applies unless LocalPort
            // is set elsewhere.
            ResponseInfos = new System.Collections.Generic.List<ResponseInfo>() { responseInfo };
        }

        /// <summary>
        /// UDP客户端
        /// </summary>
        /// <param name="ipAddress">远程IP地址</param>
        /// <param name="port">远程端口</param>
        /// <param name="responseInfos">响应</param>
        public UdpComm(string ipAddress, int port, System.Collections.Generic.IEnumerable<ResponseInfo> responseInfos) : this(ipAddress, port, 0, responseInfos) { }

        /// <summary>
        /// UDP客户端
        /// </summary>
        /// <param name="ipAddress">远程IP地址</param>
        /// <param name="port">远程端口</param>
        /// <param name="localport">本地端口</param>
        /// <param name="responseInfos">响应</param>
        public UdpComm(string ipAddress, int port, int localport, ResponseInfo responseInfos) : this(ipAddress, port, localport, new System.Collections.Generic.List<ResponseInfo>() { responseInfos })
        {
            LocalPort = localport;
        }

        /// <summary>
        /// UDP客户端
        /// </summary>
        /// <param name="ipAddress">远程IP地址</param>
        /// <param name="port">远程端口</param>
        /// <param name="localport">本地端口</param>
        /// <param name="responseInfos">响应</param>
        public UdpComm(string ipAddress, int port, int localport, System.Collections.Generic.IEnumerable<ResponseInfo> responseInfos) : this(ipAddress, port)
        {
            // LocalPort 0 selects the connect mode in GetNewSocket.
            LocalPort = localport;
            ResponseInfos = responseInfos.Select(t => t).ToList();
        }

        /// <summary>
        /// 获得新的通信Socket
        /// </summary>
        /// <returns></returns>
        protected override Socket? GetNewSocket()
        {
            // ReceiveTimeout makes blocking receives give up after RespondTimeOut.
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp)
            {
                ReceiveTimeout = RespondTimeOut
            };
            try
            {
                // In bind mode the socket returns without Connect, so IPAddress and Port are not
                // applied to it here.
                if (LocalPort != 0)
                {
                    var ep = new IPEndPoint(System.Net.IPAddress.Any, LocalPort);
                    socket.Bind(ep);
                    return socket;
                }
                // A UDP Connect sends nothing. It sets the default destination and filters out
                // datagrams from other senders.
                socket.Connect(IPAddress, Port);
                if (socket.Connected)
                {
                    return socket;
                }
            }
            catch (System.Exception)
            { }
            // Any failure, such as a bad address or a port already bound, disposes the socket and
            // returns null.
            socket.Dispose();
            return null;
        }
    }
}
