/*
 * Carries a newly accepted connection: the channel that was listening, the handler serving it and
 * its socket. The constructor sets all three, and they stay settable afterwards.
 */
using System;
using System.Net.Sockets;

namespace ZALVIRIO.SCADA.IOCore.Channel.Net
{
    /// <summary>
    /// 新客户端连接的处理
    /// </summary>
    public class NewClientEventArgs : EventArgs
    {
        public Channel ListenChannel { get; set; }

        public NetHandler Handler { get; set; }

        public Socket Socket { get; set; }

        public NewClientEventArgs(Channel listenChannel,NetHandler handler,Socket socket)
        {
            ListenChannel = listenChannel;
            Handler = handler;
            Socket = socket;
        }
    }
}
