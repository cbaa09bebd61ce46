using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Gateway.Model;
using ZALVIRIO.SCADA.SuperSocket;

namespace ZALVIRIO.SCADA.Gateway.Controller
{
    /// <summary>
    /// Finds the service nodes on a network: by broadcast (the nodes' GatewayDiscover answer) or by
    /// trying every address of a range on the gateway port (a node greets each new link).
    /// </summary>
    public class EdgeNodesService
    {
        private const int WaitMilliseconds = 1000;

        /// <summary>
        /// Broadcasts the search from the card with address localIp and collects the answers for a
        /// second.
        /// </summary>
        public List<EdgeServiceNode> SearchNetBroadcast(string localIp)
        {
            var nodes = new List<EdgeServiceNode>();
            try
            {
                using (var udp = new UdpClient(new IPEndPoint(IPAddress.Parse(localIp), 0)))
                {
                    udp.EnableBroadcast = true;
                    var request = Encoding.UTF8.GetBytes(GatewayDiscover.DiscoverRequest);
                    udp.Send(request, request.Length, new IPEndPoint(IPAddress.Broadcast, DefaultPortInfos.UDPDiscoverPort));
                    var deadline = DateTime.Now.AddMilliseconds(WaitMilliseconds);
                    while (DateTime.Now < deadline)
                    {
                        var receive = udp.ReceiveAsync();
                        if (!receive.Wait(deadline - DateTime.Now)) break;
                        var node = Encoding.UTF8.GetString(receive.Result.Buffer).JsonDeserialize<EdgeServiceNode>();
                        if (node == null) continue;
                        node.Ip = receive.Result.RemoteEndPoint.Address.ToString();
                        if (!nodes.Any(n => n.Ip == node.Ip)) nodes.Add(node);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("SearchNetBroadcast " + localIp + ": " + ex.Message);
            }
            return nodes;
        }

        /// <summary>
        /// Tries startIp..endIp (IPv4, both included) on port (the gateway port when 0) from the card
        /// with address localIp; a node is an address whose first message is the link's greeting.
        /// </summary>
        public List<EdgeServiceNode> SearchNetScanning(string localIp, string startIp, string endIp, int port)
        {
            port = port > 0 ? port : DefaultPortInfos.TCPGatewayPort;
            uint start = ToUInt(IPAddress.Parse(startIp)), end = ToUInt(IPAddress.Parse(endIp));
            IPAddress.TryParse(localIp, out var local);
            var tasks = new List<Task<EdgeServiceNode>>();
            for (ulong ip = start; ip <= end; ip++)
            {
                var address = new IPAddress(BitConverter.GetBytes((uint)ip).Reverse().ToArray());
                tasks.Add(Task.Run(() => TryNode(local, address, port)));
            }
            Task.WaitAll(tasks.ToArray());
            return tasks.Select(t => t.Result).Where(n => n != null).ToList();
        }

        private static EdgeServiceNode TryNode(IPAddress local, IPAddress address, int port)
        {
            try
            {
                using (var client = local != null && local.AddressFamily == address.AddressFamily
                    ? new TcpClient(new IPEndPoint(local, 0))
                    : new TcpClient(address.AddressFamily))
                {
                    if (!client.ConnectAsync(address, port).Wait(WaitMilliseconds)) return null;
                    var stream = client.GetStream();
                    stream.ReadTimeout = WaitMilliseconds;
                    var head = ReadExactly(stream, 4);
                    int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
                    if (length <= 0 || length > 4096) return null;
                    var body = Encoding.UTF8.GetString(ReadExactly(stream, length));
                    return body.Contains(SocketServer.WelcomeMessage)
                        ? new EdgeServiceNode { Ip = address.ToString(), Port = port }
                        : null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static byte[] ReadExactly(NetworkStream stream, int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) throw new System.IO.EndOfStreamException();
                read += n;
            }
            return buffer;
        }

        private static uint ToUInt(IPAddress address)
        {
            var bytes = address.GetAddressBytes();
            return ((uint)bytes[0] << 24) | ((uint)bytes[1] << 16) | ((uint)bytes[2] << 8) | bytes[3];
        }
    }
}
