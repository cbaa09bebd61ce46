/*
 * Server-side channel built on a SocketServer. It can be started and stopped, reports its
 * connection state and last request time, raises MessageRecevied for incoming messages, and
 * replies to one session with explicit headers.
 */
using ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.SuperSocket.Message;
using ZALVIRIO.SCADA.SuperSocket.Server;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.RDDC.Common
{
    public interface IGrub
    {
        event EventHandler<MessageArgs> MessageRecevied;
        bool IsConnected();
        SocketServer SocketServer { get; }
        DateTime LastRequestTime { get; }
        void Start();
        void Stop();
        /// <summary>
        /// app.SendResponse 不会再发送时加上来源头
        /// </summary>
        /// <param name="appSession"></param>
        /// <param name="headers"></param>
        /// <param name="content"></param>
        void SendWithHeaders(MyAppSession appSession, Dictionary<string, string> headers, string content);
    }
}
