using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using ZALVIRIO.SCADA.EdgeGateway.Config;

namespace ZALVIRIO.SCADA.EdgeGateway.Service
{
    /// <summary>
    /// A service node this edge is registered with, and the token of that registration.
    /// </summary>
    public class ListenServerInfo
    {
        public string Ip { get; set; }

        public int Port { get; set; }

        public string Token { get; set; }

        public int ErrorCount { get; set; }
    }

    /// <summary>
    /// The nodes this edge is registered with (key "ip:port"). RegisterService fills it; a node
    /// taken out by RemoveRegister is registered again on RegisterService's next round.
    /// </summary>
    public class ListenService : BaseService<ListenService>
    {
        public ConcurrentDictionary<string, ListenServerInfo> ServerInfos { get; } = new ConcurrentDictionary<string, ListenServerInfo>();

        /// <summary>
        /// This edge's address as the nodes reach it.
        /// </summary>
        public string ClientIp { get; set; }

        public RegisterConfig RegisterConfig { get; set; }

        public static string GetKey(string ip, int port)
        {
            return $"{ip}:{port}";
        }

        /// <summary>
        /// The local address the system routes to the node with (127.0.0.1 for a node on this host).
        /// </summary>
        public static string GetClientIp(string nodeIp, int nodePort)
        {
            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                socket.Connect(IPAddress.Parse(nodeIp), nodePort);
                return ((IPEndPoint)socket.LocalEndPoint).Address.ToString();
            }
        }

        public void RemoveRegister(ListenServerInfo item)
        {
            ServerInfos.TryRemove(GetKey(item.Ip, item.Port), out _);
        }

        public override bool Start()
        {
            IsRunning = true;
            return true;
        }

        public override bool Stop()
        {
            IsRunning = false;
            ServerInfos.Clear();
            return true;
        }

        public override bool ReStart()
        {
            Stop();
            return Start();
        }

        protected override bool Init()
        {
            return true;
        }
    }
}
