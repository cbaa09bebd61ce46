using System.Net.Sockets;

namespace ZALVIRIO.SCADA.IOCore.Channel.Net
{
    public static class SocketEx
    {
        /// <summary>
        /// 将Socket转换成Key 
        /// </summary>
        /// <param name="socket"></param>
        /// <returns></returns>
        public static string ConvertToKey(this Socket socket)
        {
            // UDP is keyed by its local endpoint only.
            if (socket?.ProtocolType == ProtocolType.Udp)
            {
                return socket?.LocalEndPoint?.ToString() ?? string.Empty;
            }

            // TCP falls back to the local endpoint when the remote one is missing or reading it
            // throws. A null socket yields an empty string.
            try
            {
                var remote = socket.RemoteEndPoint?.ToString();
                if (string.IsNullOrWhiteSpace(remote))
                {
                    return socket?.LocalEndPoint?.ToString() ?? string.Empty;
                }
            }
            catch
            {
                return socket?.LocalEndPoint?.ToString() ?? string.Empty;
            }

            return socket.LocalEndPoint?.ToString() + ' ' + socket.RemoteEndPoint?.ToString();
            
        }
    }
}
