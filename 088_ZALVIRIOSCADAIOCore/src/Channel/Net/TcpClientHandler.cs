/*
 * Connects to one remote TCP endpoint as a client and moves bytes over that single socket for its
 * channel. Start connects synchronously, while BeginStart only issues the connect and lets
 * ConnectCallback finish the same steps and then notify the caller. On a confirmed connection both
 * paths set IsRunning, register the socket's key and channel with the DAQManager two parents up,
 * and start the running thread. Stop undoes this in order: thread first, then session removal,
 * then a drained close. Send and Receive report failure or return zero instead of throwing, and
 * call Channel.OnFailed on socket or disposal errors.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Channel.Net;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.ExTool;


namespace ZALVIRIO.SCADA.IOCore.Channel.Net
{
    /// <summary>
    /// Tcp客户端网络处理
    /// </summary>
    public class TcpClientHandler : NetHandler
    {
        /// <summary>
        /// Created anew by each Start or BeginStart and set to null by Stop; every connection-state
        /// member reads from it.
        /// </summary>
        private Socket _socket;

        public TcpClientHandler(IPEndPoint local, IPEndPoint remote) : base(local, remote)
        {
        }

        /// <summary>
        /// Zero while disconnected, so callers never read Available from a closed or missing
        /// socket.
        /// </summary>
        public override int Available => IsConnected ? _socket.Available : 0;

        public override bool IsConnected => _socket is { Connected: true };

        public override Socket Socket => _socket;

        /// <summary>
        /// 启动
        /// </summary>
        public override InvokeResult Start()
        {
            var result = new InvokeResult();
            try
            {
                _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                if (LocalIpEndPoint != null)
                {
                    // ReuseAddress has to be set before Bind to take effect; it lets a fixed local
                    // port be bound again soon after an earlier socket on it was closed.
                    _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    _socket.Bind(LocalIpEndPoint);
                }

                // These config values apply to the blocking Send and Receive calls made later on
                // this socket.
                _socket.ReceiveTimeout = Channel.ChannelConfig.ReadTimeout;
                _socket.SendTimeout = Channel.ChannelConfig.WriteTimeOut;
                _socket.ReceiveBufferSize = Channel.ChannelConfig.ReadBufferSize;
                _socket.SendBufferSize = Channel.ChannelConfig.WriteBufferSize;
                // Blocks until connected or throws; a refused or unreachable endpoint ends in the
                // catch with the exception message in the result.
                _socket.Connect(RemoteIpEndPoint);
                // Session registration and the running thread happen only after a confirmed
                // connection, so a failed start leaves nothing registered.
                if (_socket.Connected)
                {
                    IsRunning = true;
                    (Channel.Parent?.Parent as DAQManager)?.AddSession(_socket.ConvertToKey(), Channel, false);
                    this.StartRunningThread(10);
                }
                else
                {
                    result.IsSuccess = false;
                }
            }
            catch (Exception e)
            {
                result.IsSuccess = false;
                result.Message = e.Message;
            }

            return result;
        }

        /// <summary>
        /// 开始启动
        /// </summary>
        /// <param name="callback">开启回调函数</param>
        /// <param name="state">状态</param>
        public override InvokeResult BeginStart(AsyncCallback callback, object state)
        {
            var result = new InvokeResult();
            try
            {
                _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                if (LocalIpEndPoint != null)
                {
                    _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    _socket.Bind(LocalIpEndPoint);
                }

                _socket.ReceiveTimeout = Channel.ChannelConfig.ReadTimeout;
                _socket.SendTimeout = Channel.ChannelConfig.WriteTimeOut;
                _socket.ReceiveBufferSize = Channel.ChannelConfig.ReadBufferSize;
                _socket.SendBufferSize = Channel.ChannelConfig.WriteBufferSize;
                // A success returned from here only means the connect was issued; the real outcome
                // reaches the callback through ConnectCallback. The callback and state travel
                // together as the async state array, at index 0 and 1.
                _socket.BeginConnect(RemoteIpEndPoint, ConnectCallback, new[] { callback, state });
            }
            catch (Exception e)
            {
                result.IsSuccess = false;
                result.Message = e.Message;
            }

            return result;
        }


        /// <summary>
        /// 连接回调函数
        /// </summary>
        /// <param name="ar">异步回调信息</param>
        private void ConnectCallback(IAsyncResult ar)
        {
            InvokeResult result = new InvokeResult();
            try
            {
                // A failed connect is recorded in the result rather than thrown, so the caller's
                // callback still runs and sees the failure.
                _socket.EndConnect(ar);
            }
            catch (Exception e)
            {
                result.IsSuccess = false;
                result.Message = e.Message;
            }

            // Mirrors the success branch of Start, so both start paths leave the handler in the
            // same state.
            if (_socket.Connected)
            {
                IsRunning = true;
                (Channel.Parent?.Parent as DAQManager)?.AddSession(_socket.ConvertToKey(), Channel, false);
                StartRunningThread(10);
            }

            // Recovers the callback-and-state pair packed by BeginStart; without it there is
            // nobody to notify.
            object[] states = ar.AsyncState as object[];
            if (states == null || states.Length < 1)
                return;

            (states[0] as AsyncCallback)?.Invoke(new ConnectAsyncResult(new[] { result, states[1] }));
        }


        /// <summary>
        /// 停止
        /// </summary>
        public override InvokeResult Stop()
        {
            var result = new InvokeResult();
            try
            {
                // Clearing IsRunning and stopping the thread before closing keeps the running
                // thread from reading a socket that is being torn down.
                IsRunning = false;
                this.StopRunningThread();
                // The session key is derived from the socket, so the session is removed while the
                // socket is still open.
                if (_socket != null)
                {
                    (Channel.Parent?.Parent as DAQManager)?.RemoveSession(_socket.ConvertToKey());
                    CloseSocket(_socket);
                    _socket = null;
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

        private void CloseSocket(Socket socket)
        {
            if (socket == null)
                return;

            // Waits ExitTimeOut so bytes still in flight can arrive, then reads out whatever is
            // buffered, logging each chunk in hex before discarding it, until Available reports
            // zero.
            Thread.Sleep(ExitTimeOut);
            while (socket.Available > 0)
            {
                byte[] buf = new byte[socket.Available];
                socket.Receive(buf);
                ZALVIRIO.SCADA.Common.Log.Logger.Trace("丢弃socket关闭前的缓存: " + buf.ByteToHexStr());
            }
            ZALVIRIO.SCADA.Common.Log.Logger.Trace("socket closing");
            try
            {
                // Shutdown and Close errors are swallowed so Stop can finish and null the field
                // even when the peer has already dropped the connection.
                socket.Shutdown(SocketShutdown.Both);
            }
            catch
            {
                // ignored
            }

            try
            {
                socket.Close();
            }
            catch
            {
                // ignored
            }

        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="data">发送的数据</param>
        /// <returns>成功失败</returns>
        public override InvokeResult Send(byte[] data)
        {
            InvokeResult result = new InvokeResult();

            // An empty payload is rejected before the socket is touched.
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
                    // A count of zero or less counts as a failed send; otherwise the result is
                    // returned as created.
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
                // Only socket and disposal errors mark the channel as failed; any other exception
                // is only reported in the result.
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
            if (buffer == null)
            {
                Logger.Error(" buffer is null");
                return 0;
            }

            // Rejects a window that runs past the buffer end; for example offset 10 and size 60 on
            // a 64-byte buffer logs an error and returns 0.
            if (offset >= 0 && offset + size > buffer.Length)
            {
                Logger.Error(" buffer is out of range");
                return 0;
            }

            try
            {
                // Reads only what is already buffered, so the call returns 0 at once when nothing
                // is waiting. It takes at most min(Available, size): with 120 bytes waiting and
                // size 64 it returns 64, and the other 56 stay for the next call.
                if (_socket != null && _socket.Connected && _socket.Available > 0)
                {
                    int canRead = Math.Min(_socket.Available, size);
                    int bytesReceived = _socket.Receive(buffer, offset, canRead, SocketFlags.None);
                    return bytesReceived;
                }
            }
            catch (Exception e)
            {
                // The error is swallowed after flagging the channel, so the caller sees 0 either
                // way.
                if (e is SocketException or ObjectDisposedException)
                {
                    Channel.OnFailed();
                }
            }

            return 0;
        }
    }
}
