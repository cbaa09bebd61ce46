using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ZALVIRIO.SCADA.SuperSocket.Message;

namespace ZALVIRIO.SCADA.SuperSocket.Server
{
    /// <summary>
    /// One client connected to a SocketServer. Sends are framed and may come from any thread.
    /// </summary>
    public class MyAppSession
    {
        private readonly Socket _socket;
        private readonly NetworkStream _stream;
        private readonly object _sendLock = new object();
        private int _closed;

        internal MyAppSession(Socket socket)
        {
            _socket = socket;
            _stream = new NetworkStream(socket, false);
            SessionID = Guid.NewGuid().ToString("N");
            RemoteEndPoint = socket.RemoteEndPoint as IPEndPoint;
            LastActiveTime = DateTime.Now;
        }

        public string SessionID { get; }

        public IPEndPoint RemoteEndPoint { get; }

        public bool Connected
        {
            get { return Volatile.Read(ref _closed) == 0; }
        }

        /// <summary>
        /// When the last frame arrived; the heartbeat closes sessions silent for too long.
        /// </summary>
        internal DateTime LastActiveTime { get; set; }

        public void Send(string content)
        {
            Send(new MessageRequestInfo { Content = content });
        }

        public void SendWithHeaders(Dictionary<string, string> headers, string content)
        {
            Send(new MessageRequestInfo { Headers = headers, Content = content });
        }

        internal void Send(MessageRequestInfo message)
        {
            if (!Connected) throw new InvalidOperationException($"Session {SessionID} is closed");
            try
            {
                lock (_sendLock)
                {
                    FrameStream.Write(_stream, message);
                }
            }
            catch
            {
                Close();
                throw;
            }
        }

        internal MessageRequestInfo Receive()
        {
            return FrameStream.Read(_stream);
        }

        internal void Close()
        {
            if (Interlocked.Exchange(ref _closed, 1) == 1) return;
            try { _socket.Shutdown(SocketShutdown.Both); } catch { }
            _stream.Dispose();
            _socket.Dispose();
        }
    }
}
