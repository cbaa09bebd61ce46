/*
 * Socket helpers: a close that ignores errors, and sends that loop until the whole requested range
 * is handed to the socket.
 */
using System.Net;
using System.Net.Sockets;

namespace ZALVIRIO.SCADA.IOCore.Channel.Net
{
    public static class SocketExtension
    {

        /// <summary>
        /// 安全关闭socket
        /// </summary>
        /// <param name="socket"></param>
        public static void SafeClose(this Socket socket)
        {
            if (socket == null)
                return;

            // Only a connected socket is shut down and closed. Failures of either step are
            // ignored, so Close is still attempted after a failed Shutdown.
            if (!socket.Connected)
                return;
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch
            {

            }

            
            try
            {
                socket.Close();
            }
            catch
            {

            }
        }

        public static void SendData(this Socket client, byte[] data)
        {
            SendData(client, data, 0, data.Length);
        }

        public static int SendData(this Socket client, byte[] data, int offset, int length)
        {
            var totalBytesSent = 0;
            var size = 0;
            // Send can accept fewer bytes than asked, so the loop continues until length bytes are
            // sent. The return is the size of the last Send, not the total: 100 bytes sent as 60
            // then 40 returns 40.
            while (length - totalBytesSent > 0)
            {
                size = client.Send(data, offset + totalBytesSent, length - totalBytesSent, SocketFlags.None);
                totalBytesSent += size;
            }
            return size;
        }
        /// <summary>
        /// 用于数据报
        /// </summary>
        /// <param name="client"></param>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        public static int SendDataTo(this Socket client, byte[] data, int offset, int length,EndPoint endPoint)
        {
            var totalBytesSent = 0;
            var size = 0;
            // Same loop and return value as SendData, but each piece goes to endPoint through
            // SendTo.
            while (length - totalBytesSent > 0)
            {
                size = client.SendTo(data, offset + totalBytesSent, length - totalBytesSent, SocketFlags.None,endPoint);
                totalBytesSent += size;
            }
            return size;
        }
    }
}
