using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Gateway.Model;
using ZALVIRIO.SCADA.Helper;

namespace ZALVIRIO.SCADA.Gateway
{
    /// <summary>
    /// Answers the configuration tool's broadcast search (EdgeNodesService.SearchNetBroadcast): a
    /// datagram "MELLARIA_DISCOVER" on UDPDiscoverPort gets this node's EdgeServiceNode as JSON.
    /// </summary>
    public class GatewayDiscover : IDisposable
    {
        public const string DiscoverRequest = "MELLARIA_DISCOVER";

        private readonly UdpClient _udp;
        private volatile bool _running = true;

        public GatewayDiscover(string listenIp = null)
        {
            var address = string.IsNullOrEmpty(listenIp) ? IPAddress.Any : IPAddress.Parse(listenIp);
            _udp = new UdpClient(new IPEndPoint(address, DefaultPortInfos.UDPDiscoverPort));
            new Thread(Receive) { IsBackground = true, Name = "GatewayDiscover" }.Start();
        }

        private void Receive()
        {
            var node = new EdgeServiceNode
            {
                Port = DefaultPortInfos.TCPGatewayPort,
                Name = Environment.MachineName,
                SN = ScadaEnvironment.OSCommand.GetUniqueMachineCode()
            };
            while (_running)
            {
                try
                {
                    IPEndPoint remote = null;
                    var data = _udp.Receive(ref remote);
                    if (Encoding.UTF8.GetString(data) == DiscoverRequest)
                    {
                        var reply = Encoding.UTF8.GetBytes(node.JsonSerialize());
                        _udp.Send(reply, reply.Length, remote);
                    }
                }
                catch (Exception ex)
                {
                    if (_running) Logger.Trace("GatewayDiscover: " + ex.Message);
                }
            }
        }

        public void Dispose()
        {
            _running = false;
            _udp.Dispose();
        }
    }
}
