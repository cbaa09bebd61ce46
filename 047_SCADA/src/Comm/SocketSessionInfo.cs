/*
 * Records the remote IP and port (0 for any port) that one TcpServerComm waits for on a shared
 * TcpServer. ToString gives "ip:port".
 */
namespace SCADA.Comm
{
    internal class SocketSessionInfo
    {
        public string SessionID { get; set; }
        public string IpAddress { get; set; }
        public int Port { get; set; }
        public TcpServerComm TcpServerComm { get; set; }

        public override string ToString()
        {
            return $"{IpAddress}:{Port}";
        }
    }
}
