/*
 * Exchanges UDP datagrams between an optionally bound local socket and the fixed RemoteIpEndPoint.
 * Start creates and registers the socket and starts the running thread, which polls every 20 ms
 * and calls OnDataReceived whenever bytes are waiting; the data is then pulled with Receive. Send
 * addresses each datagram with SendTo, so no connect is ever made. Stop ends the thread, drops the
 * session and closes the socket.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.ExTool;
using Thread = System.Threading.Thread;

namespace ZALVIRIO.SCADA.IOCore.Channel.Net
{
    /// <summary>
    /// Udp客户端网络处理
    /// </summary>
    public class UdpClientHandler : NetHandler
    {
        private Socket _socket;

        public UdpClientHandler(IPEndPoint local, IPEndPoint remote) : base(local, remote)
        {
        }

        /// <summary>
        /// Unlike the TCP handlers, this needs no connection, since an unconnected UDP socket still
        /// receives.
        /// </summary>
        public override int Available => _socket?.Available ?? 0;
        /// <summary>
        /// Start never connects the socket, so this stays false for sockets created here.
        /// </summary>
        public override bool IsConnected => _socket is { Connected: true };

        public override Socket Socket => _socket;

        /// <summary>
        /// 启动
        /// </summary>
        public override InvokeResult Start()
        {
            InvokeResult result = new InvokeResult();
            try
            {
                _socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // Set before any Bind, which is where it takes effect for the local port.
                _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                // A missing endpoint or a port of 0 skips Bind; the system then assigns a local
                // port on the first SendTo.
                if (LocalIpEndPoint is { Port: > 0 })
                {
                    _socket.Bind(LocalIpEndPoint);
                }
                IsRunning = true;

                (Channel.Parent?.Parent as DAQManager)?.AddSession(_socket.ConvertToKey(), Channel, false);

                this.StartRunningThread(10);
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
            // Start does not wait on the network, so the asynchronous form just runs it and calls
            // back with the result and state before returning.
            InvokeResult result = Start();
            callback?.Invoke(new ConnectAsyncResult(new ConnectAsyncResult(new[] { result, state })));

            return result;
        }

        /// <summary>
        /// 停止
        /// </summary>
        public override InvokeResult Stop()
        {
            InvokeResult result = new InvokeResult();
            try
            {
                IsRunning = false;
                this.StopRunningThread();
                if (_socket != null)
                {
                    (Channel.Parent?.Parent as DAQManager)?.RemoveSession(_socket.ConvertToKey());
                    // Shutdown is called only on a connected socket because it throws on an
                    // unconnected one, which would skip Close.
                    if (_socket.Connected)
                    {
                        _socket.Shutdown(SocketShutdown.Both);
                    }
                    _socket.Close();
                    _socket = null;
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
        /// 发送数据
        /// </summary>
        /// <param name="data">发送的数据</param>
        /// <returns>成功失败</returns>
        public override InvokeResult Send(byte[] data)
        {
            InvokeResult result = new InvokeResult();
            if (data == null || data.Length == 0)
            {
                result.IsSuccess = false;
                result.Message = "send data is empty";
                return result;
            }

            try
            {
                if (_socket != null)
                {
                    // Every send names RemoteIpEndPoint as its target explicitly.
                    int bytesSend = _socket.SendTo(data, RemoteIpEndPoint);
                    if (bytesSend <= 0)
                    {
                        result.IsSuccess = false;
                        result.Message = "No data is sent out!";
                    }
                }
                else
                {
                    result.IsSuccess = false;
                    result.Message = "Socket is created!";
                }
            }
            catch (Exception e)
            {
                result.IsSuccess = false;
                result.Message = e.Message;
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

            if (offset >= 0 && offset + size > buffer.Length)
            {
                Logger.Error(" buffer is out of range");
                return 0;
            }

            try
            {
                // Reads only when data is waiting, so an empty socket returns 0 without blocking.
                if (_socket != null && _socket.Available > 0)
                {
                    // remotePoint is a local copy: the sender address written back by ReceiveFrom
                    // is discarded and RemoteIpEndPoint stays unchanged.
                    EndPoint remotePoint = RemoteIpEndPoint;
                    int canRead = Math.Min(_socket.Available, size);
                    int bytesReceived = _socket.ReceiveFrom(buffer, offset, canRead, SocketFlags.None, ref remotePoint);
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

        protected override void RunningThreadHandler()
        {
            // The thread-id check makes a replaced running thread leave the loop on its next pass,
            // so only the thread in RunningThread keeps polling.
            while (IsRuning && Thread.CurrentThread.ManagedThreadId == RunningThread?.ManagedThreadId)
            {
                try
                {
                    // Exceptions are swallowed so one failed poll does not end the loop.
                    if (Socket != null && Socket.Available > 0)
                    {
                        OnDataReceived();
                    }
                }
                catch
                {
                    // ignored
                }
                // Sleeps 20 ms between polls, which bounds how late waiting data is noticed.
                Thread.Sleep(20);
            }
        }
    }
}
