/*
 * Listens for UDP datagrams on the base SocketListener's endpoint. Start binds a datagram socket
 * and posts one receive that reuses a single SocketAsyncEventArgs; each completion copies the
 * payload, passes it with the sender's endpoint through OnNewClientAcceptedAsync, and then posts
 * the same args again. Stop unhooks and disposes those args, closes the socket, clears
 * ListenSocket and raises Stopped, so Start must come before Stop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using ZALVIRIO.SCADA.IOCore.Channel.Net;

namespace ZALVIRIO.SCADA.IOCore.Channel.Net
{
    public class UdpSocketListener : SocketListener
    {
        #region Var

        //监听UDP的Socket异步事件参数
        private SocketAsyncEventArgs _acceptSae;

        #endregion

        public UdpSocketListener(IPEndPoint localEndPoint, int backLog = 50)
            : base(localEndPoint, backLog)
        {
            SocketMode = SocketMode.Udp;
        }

        public override bool Start()
        {
            try
            {
                ListenSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // ReuseAddress has to be set before Bind to take effect.
                ListenSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                ListenSocket.Bind(LocalIpEndPoint);
                _acceptSae = new SocketAsyncEventArgs();
                _acceptSae.Completed += eventArgs_Completed;
                // ReceiveFromAsync needs a RemoteEndPoint; Any:0 accepts any sender.
                _acceptSae.RemoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
                // A size of zero or less falls back to 2048 bytes, so NetReceiveBufferSize = 0
                // gives a 2048-byte buffer.
                var buffer = new byte[NetReceiveBufferSize <= 0 ? 2048 : NetReceiveBufferSize];

                _acceptSae.SetBuffer(buffer, 0, buffer.Length);
                // A false return means the receive finished synchronously and Completed will not
                // fire, so the handler is called directly.
                if (!ListenSocket.ReceiveFromAsync(_acceptSae))
                    eventArgs_Completed(ListenSocket, _acceptSae);

                return true;
            }
            catch (Exception e)
            {
                OnError(e);
                return false;
            }
        }

        private void eventArgs_Completed(object sender, SocketAsyncEventArgs e)
        {
            //https://docs.microsoft.com/zh-cn/windows/win32/api/winsock2/nf-winsock2-wsagetlasterror
            if (e.SocketError != SocketError.Success)
            {
                var errorCode = (int)e.SocketError;

                // #define WSA_OPERATION_ABORTED            995L
                if (errorCode == 995)
                {
                    // 常见情况 I/O 操作因套接字关闭而中止。
                    return;
                }

                if (errorCode == 10004)// WSAEINTR
                {
                    return;
                }

                // #define WSAENOTSOCK              10038L  //非套接字上的操作
                if (errorCode == 10038)
                {
                    return;
                }

                OnError(new SocketException(errorCode));
            }

            if (e.LastOperation == SocketAsyncOperation.ReceiveFrom)
            {
                try
                {
                    // The shared buffer is overwritten by the next receive, so exactly
                    // BytesTransferred bytes are copied; a 12-byte datagram in a 2048-byte buffer
                    // gives a 12-byte array.
                    var buff = new byte[e.BytesTransferred];
                    Buffer.BlockCopy(e.Buffer, e.Offset, buff, 0, buff.Length);
                    // The state is an object array holding the payload first and the sender
                    // endpoint second.
                    OnNewClientAcceptedAsync(ListenSocket, new object[] { buff, e.RemoteEndPoint });
                }
                catch (Exception ex)
                {
                    OnError(ex);
                }

                try
                {
                   // Re-posting the same args keeps the receive loop going.
                   if (!ListenSocket.ReceiveFromAsync(e))
                       eventArgs_Completed(ListenSocket, e);
                }
                catch (Exception ex)
                {
                    OnError(ex);
                }
            }
        }

        public override void Stop()
        {
            if (ListenSocket == null) return;

            lock (this)
            {
                // The second check inside the lock lets only one concurrent Stop do the teardown.
                if (ListenSocket == null) return;

                // The handler is detached before Dispose, so a pending receive that completes
                // during teardown does not reach it.
                _acceptSae.Completed -= eventArgs_Completed;
                _acceptSae.Dispose();
                _acceptSae = null;

                // Exceptions are swallowed so that Close and the clearing of ListenSocket still
                // run.
                try
                {
                    ListenSocket.Shutdown(SocketShutdown.Both);
                }
                catch
                {
                }
                try
                {
                    ListenSocket.Close();
                }
                catch
                {
                }

                ListenSocket = null;
            }

            OnStopped();
        }
    }
}
