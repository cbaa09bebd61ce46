/*
 * Serves a TCP channel in one of two roles, chosen by whether a client socket was handed in before
 * Start. With no socket it opens a TcpSocketListener on the local endpoint and, for each accepted
 * connection, builds a new NetChannel whose handler receives that socket, then keeps it as the
 * peer. With a socket it registers that connection and runs the receive thread much like a client.
 * A listening handler forwards Send, Receive and Available to the most recently accepted peer, so
 * the listening channel can be driven as if it owned the connection.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Channel.Net;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.ExTool;


namespace ZALVIRIO.SCADA.IOCore.Channel.Net
{
    /// <summary>
    /// Tcp服务端网络处理
    /// </summary>
    public class TcpServerHandler : NetHandler
    {
        /// <summary>
        /// Set only in the listening role; Stop and a failed Start close its socket, detach its
        /// event and clear it.
        /// </summary>
        private ISocketListener _socketListener;

        /// <summary>
        /// Set only through SetClientSocket in the per-client role; null in the listening role.
        /// </summary>
        private Socket _socket;

        /// <summary>
        /// The peer this listener accepted last. A listening channel has no socket of its own, so
        /// its controller reads, writes and sees the connection through this peer.
        /// </summary>
        private NetChannel _client;

        /// <summary>
        /// Non-null only when this handler has no socket of its own and a peer has been accepted; a
        /// handler that holds a socket never delegates.
        /// </summary>
        private NetHandler Peer => _socket == null ? _client?.NetHandler : null;

        public TcpServerHandler(IPEndPoint local, IPEndPoint remote) : base(local, remote)
        {
        }
        /// <summary>
        /// Has to run before Start, since Start picks the role by checking this socket.
        /// </summary>
        public void SetClientSocket(Socket clientSocket)
        {
            _socket = clientSocket;
        }


        /// <summary>
        /// Uses the peer's count when delegating, otherwise the own socket's, and 0 when that
        /// socket is missing or not connected.
        /// </summary>
        public override int Available => Peer?.Available ?? (_socket is not { Connected: true } ? 0 : _socket.Available);

        /// <summary>
        /// In listening mode there is no _socket, so the accepted peer and the listen socket are
        /// checked instead.
        /// </summary>
        public override bool IsConnected => _socket is { Connected: true } || Peer?.IsConnected == true || _socketListener != null && _socketListener.ListenSocket.Connected;

        public override Socket Socket => _socket;

        /// <summary>
        /// 启动
        /// </summary>
        public override InvokeResult Start()
        {
            var result = new InvokeResult();
            try
            {
                // Role switch: no socket means listen, otherwise serve the connection given
                // through SetClientSocket.
                if (_socket == null)
                {
                    // The handler subscribes before calling Start because an accept that completes
                    // during Start raises the event right away; 50 is passed on to Listen as the
                    // backlog.
                    _socketListener = new TcpSocketListener(LocalIpEndPoint, 50);
                    _socketListener.NewClientAccepted += SocketListenerOnNewClientAccepted;
                    if (_socketListener.Start())
                    {
                        // No running thread is started in this role; reads and writes go through
                        // Peer instead.
                        IsRunning = true;
                        (Channel.Parent?.Parent as DAQManager)?.AddSession(_socketListener.ListenSocket.ConvertToKey(), Channel, false);
                    }
                    else
                    {
                        result.IsSuccess = false;
                    }
                }
                else
                {
                    // The per-client role also marks the channel as running and registers with the
                    // last argument true, where the listening branch passes false.
                    IsRunning = true;
                    Channel.IsRunning = true;
                    (Channel.Parent?.Parent as DAQManager)?.AddSession(_socket.ConvertToKey(), Channel, true);
                    StartRunningThread(10);
                }
            }
            catch (Exception e)
            {
                result.IsSuccess = false;
                result.Message = e.Message;
            }
            // On any failure the half-started listener is closed and unhooked, so a later Start
            // can create a new one.
            if (!result.IsSuccess && _socketListener != null)
            {
                _socketListener.ListenSocket.Close();
                _socketListener.NewClientAccepted -= SocketListenerOnNewClientAccepted;
                _socketListener = null;
            }

            return result;
        }

        /// <summary>
        /// Runs once per accepted connection, on the listener's accept path.
        /// </summary>
        private void SocketListenerOnNewClientAccepted(object source, Socket client, object state)
        {
            try
            {
                // The new channel copies this channel's configs. Its parent is the device owning a
                // channel whose SharedKey equals the client socket's key, falling back to this
                // channel's parent when none matches.
                var clientChannel = new NetChannel()
                {
                    Name = "ClientChannel" + GenerateUid.GenerateSnowFlake(),
                    ChannelConfig = Channel.ChannelConfig,
                    LocalConfig = Channel.LocalConfig,
                    RemoteConfig = Channel.RemoteConfig,
                    Parent = Channel.Owner.Devices.Values.FirstOrDefault(m =>
                         m.Channels.Values.Any(n=>n.SharedKey()==client.ConvertToKey()))
                };
                if (clientChannel.Parent == null) clientChannel.Parent = Channel.Parent;
                // SetClientSocket runs after Init and before Open, so when the new handler starts
                // it sees the socket and takes the per-client branch.
                clientChannel.Init();
                (clientChannel.NetHandler as TcpServerHandler)?.SetClientSocket(client);
                clientChannel.Open();
                // Each accept replaces _client, so Peer follows the newest connection; earlier
                // client channels are not closed here.
                _client = clientChannel;
                Channel.Owner?.SessionAccepted(clientChannel);
            }
            catch (Exception e)
            {
                // The exception is written to the console and rethrown to the code that raised the
                // event.
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        public override InvokeResult Stop()
        {
            var result = new InvokeResult();
            try
            {
                IsRunning = false;
                // The finally makes the socket, peer and listener teardown run even when stopping
                // the thread throws; that exception then reaches the outer catch and becomes the
                // failed result.
                try
                {
                    this.StopRunningThread();
                }
                finally
                {
                    // The session key comes from the socket, so the session is removed before the
                    // socket is closed.
                    if (_socket != null)
                    {
                        (Channel.Parent?.Parent as DAQManager)?.RemoveSession(_socket.ConvertToKey());
                    }
                    if (_socket != null)
                    {
                        _socket.Shutdown(SocketShutdown.Both);
                        _socket.Close();
                        _socket = null;
                    }
                    // Closes the accepted peer's channel and drops it, so Peer becomes null.
                    _client?.Close();
                    _client = null;
                    // Same order for the listener: drop its session first, then close its socket
                    // and unhook the event.
                    if (_socketListener != null)
                    {
                        (Channel.Parent?.Parent as DAQManager)?.RemoveSession(_socketListener.ListenSocket.ConvertToKey());
                    }
                    if (_socketListener != null)
                    {
                        _socketListener.ListenSocket.Close();
                        _socketListener.NewClientAccepted -= SocketListenerOnNewClientAccepted;
                        _socketListener = null;
                    }
                }
                
                return result;
            }
            catch (Exception e)
            {
                result.IsSuccess = false;
                result.Message = e.Message;
            }

            return result;
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="data">发送的数据</param>
        /// <returns>成功失败</returns>
        public override InvokeResult Send(byte[] data)
        {
            InvokeResult result = new InvokeResult();
            // In the listening role every send goes to the accepted peer, whose own checks then
            // apply.
            if (Peer != null)
                return Peer.Send(data);

            // Same rules as a client send: empty data, an unconnected socket and a send count of
            // zero or less each give a failed result.
            if (data == null || data.Length == 0)
            {
                result.IsSuccess = false;
                result.Message = "send data is empty";
                return result;
            }

            try
            {
                if (_socket != null && _socket.Connected)
                {
                    int bytesSend = _socket.Send(data, SocketFlags.None);
                    if (bytesSend <= 0)
                    {
                        result.IsSuccess = false;
                        result.Message = "No data is sent out!";
                    }
                }
                else
                {
                    result.IsSuccess = false;
                    result.Message = "Socket is not connected!";
                }
            }
            catch (Exception e)
            {
                result.IsSuccess = false;
                result.Message = e.Message;
                // Only socket and disposal errors flag the channel as failed.
                if (e is SocketException or ObjectDisposedException)
                {
                    Channel.OnFailed();
                }
            }

            return result;
        }

        /// <summary>
        /// 接收数据
        /// </summary>
        /// <param name="buffer">缓存数据</param>
        /// <param name="offset">偏移量</param>
        /// <param name="size">大小</param>
        /// <returns>实际读取到的数据大小</returns>
        public override int Receive(byte[] buffer, int offset, int size)
        {
            // Delegates before any argument check, so the peer's own validation applies.
            if (Peer != null)
                return Peer.Receive(buffer, offset, size);
            if (buffer == null)
            {
                Logger.Error(" buffer is null");
                return 0;
            }

            if (offset >= 0 && offset + size > buffer.Length)
            {
                Logger.Error(" buffer is out of range");
                return 0;
            }

            try
            {
                // Returns 0 at once when nothing is buffered, otherwise reads at most
                // min(Available, size) bytes.
                if (_socket != null && _socket.Connected && _socket.Available > 0)
                {
                    int canRead = Math.Min(_socket.Available, size);
                    int bytesReceived = _socket.Receive(buffer, offset, canRead, SocketFlags.None);
                    return bytesReceived;
                }
            }
            catch (Exception e)
            {
                if (e is SocketException or ObjectDisposedException)
                {
                    Channel.OnFailed();
                }
            }

            return 0;

        }

        public override InvokeResult BeginStart(AsyncCallback callback, object state)
        {
            // Starts synchronously and calls the callback before returning, with the result and
            // state wrapped in ConnectAsyncResult.
            InvokeResult invokeResult = Start();
            callback?.Invoke(new ConnectAsyncResult(new ConnectAsyncResult(new[] { invokeResult, state })));
            return invokeResult;
        }
    }
}
