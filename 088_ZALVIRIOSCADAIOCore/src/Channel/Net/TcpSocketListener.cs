/*
 * Listens on a TCP endpoint and raises NewClientAccepted for every incoming connection, keeping
 * one SocketAsyncEventArgs in a continuous accept loop. Start binds and listens, then posts the
 * first accept; each completion, whether through the Completed event or synchronously, goes to
 * ProcessAccept, which posts the next accept before raising the event. Stop unhooks and disposes
 * the args and closes the listen socket, and the aborted accept that follows ends the loop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.IOCore.Channel.Net
{
    /// <summary>
    /// TCP协议端口监听
    /// </summary>
    public class TcpSocketListener : SocketListener
    {
        /// <summary>
        /// 接收连接事件
        /// </summary>
        private SocketAsyncEventArgs _acceptSae;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="localEndPoint">IP地址和端口号</param>
        /// <param name="backLog">线程等待队列</param>
        public TcpSocketListener(IPEndPoint localEndPoint, int backLog = 50) : base(localEndPoint, backLog)
        {
            SocketMode = SocketMode.Tcp;
        }

        /// <summary>
        /// 启动TCP通讯端口接收数据
        /// </summary>
        /// <returns>true 启动成功 false失败</returns>
        public override bool Start()
        {
            // The socket takes the endpoint's address family, so both IPv4 and IPv6 endpoints can
            // be bound.
            ListenSocket = new Socket(LocalIpEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

            try
            {
                ListenSocket.Bind(LocalIpEndPoint);
                ListenSocket.Listen(BackLog);
                ListenSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                //关闭ListenSocket时如果还有未发出的数据，仍然可以发送到目的地。
                // DontLinger as a LingerState, which Linux sockets also take.
                ListenSocket.LingerState = new LingerOption(false, 0);
                _acceptSae = new SocketAsyncEventArgs();
                _acceptSae.Completed += AcceptEventArg_Completed;
                // AcceptAsync returns false when it completed at once; Completed is then not
                // raised, so the result has to be processed here.
                if (!ListenSocket.AcceptAsync(_acceptSae))
                {
                    ProcessAccept(_acceptSae);
                }
                return true;
            }
            catch (Exception e)
            {
                OnError(e);
                return false;
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        public override void Stop()
        {
            if (ListenSocket == null)
                return;

            // Checked again under the lock so two concurrent Stop calls do not both close and null
            // the socket.
            lock (this)
            {
                if (ListenSocket == null)
                    return;

                if (_acceptSae != null)
                {
                    // Unhooking first keeps the abort caused by closing the socket from reaching
                    // ProcessAccept through Completed.
                    _acceptSae.Completed -= AcceptEventArg_Completed;
                    _acceptSae.Dispose();
                    _acceptSae = null;
                }

                try
                {
                    ListenSocket.SafeClose();
                }
                finally
                {
                    ListenSocket = null;
                }
            }
        }
        /// <summary>
        /// 异步接收回调函数
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">参数</param>
        private void AcceptEventArg_Completed(object sender, SocketAsyncEventArgs e)
        {
            ProcessAccept(e);
        }

        /// <summary>
        /// 监听并且接收接口
        /// </summary>
        /// <param name="e">参数</param>
        private void ProcessAccept(SocketAsyncEventArgs e)
        {
            Socket socket = null;
            bool willRaiseEvent;
            // Aborted, interrupted and not-a-socket errors mean the listen socket was closed, so
            // the loop ends without posting another accept; other errors are reported and the
            // accept is posted again.
            if (e.SocketError != SocketError.Success)
            {
                switch (e.SocketError)
                {
                    case SocketError.OperationAborted:
                    case SocketError.Interrupted:
                    case SocketError.NotSocket:
                        return;
                }

                OnError(new SocketException((int)e.SocketError));
            }
            else
            {
                socket = e.AcceptSocket;
            }

            // The args object is reused, and AcceptAsync needs AcceptSocket cleared before each
            // new accept.
            e.AcceptSocket = null;

            try
            {
                // The next accept is posted before the event is raised, so connections keep being
                // accepted while handlers run.
                willRaiseEvent = ListenSocket.AcceptAsync(e);
            }
            catch (ObjectDisposedException)
            {
                // A disposed or nulled listen socket means Stop has run; true here prevents the
                // recursion below.
                willRaiseEvent = true;
            }
            catch (NullReferenceException)
            {
                willRaiseEvent = true;
            }
            catch (Exception ex)
            {
                OnError(ex);
                willRaiseEvent = true;
            }

            if (socket != null)
                OnNewClientAccepted(socket, null);

            if (!willRaiseEvent)
            {
                // A synchronous completion is handled by recursion, since no Completed event will
                // follow for it.
                ProcessAccept(e);
            }
        }

    }
}
