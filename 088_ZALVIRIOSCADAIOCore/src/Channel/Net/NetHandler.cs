/*
 * Base for the TCP and UDP handlers that NetChannel creates. Subclasses supply the socket, start
 * and stop, send and receive. The base keeps the endpoints, the back-reference to the channel and
 * an optional polling thread. That thread raises DataReceived while the socket has unread bytes,
 * and when a poll shows the peer gone it asks the DAQManager above the channel to remove the
 * session keyed by the socket.
 */
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Command;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.IOCore.Channel.Net
{
    /// <summary>
    /// 网络处理类的通用基类，派生出TcpClient和UdpClient
    /// </summary>
    public abstract class NetHandler
    {
        protected const int ExitTimeOut = 2000;
        protected bool IsRunning;
        protected Thread RunningThread;
        /// <summary>
        /// The flag the polling loop checks: StartRunningThread sets it and StopRunningThread
        /// clears it.
        /// </summary>
        protected bool IsRuning;

        /// <summary>
        /// 可用数据字节数
        /// </summary>
        public abstract int Available { get; }

        /// <summary>
        /// 是否已连接
        /// </summary>
        public abstract bool IsConnected { get; }

        /// <summary>
        /// 当前Socket
        /// </summary>
        public abstract Socket Socket { get; }

        public abstract InvokeResult Start();

        public abstract InvokeResult BeginStart(AsyncCallback callback, object state);

        public abstract InvokeResult Stop();

        public abstract InvokeResult Send(byte[] data);

        public abstract int Receive(byte[] buffer, int offset, int size);

        public event EventHandler DataReceived;

        protected virtual void OnDataReceived()
        {
            DataReceived?.Invoke(this, EventArgs.Empty);
        }

        protected IPEndPoint RemoteIpEndPoint { get; set; }
        protected IPEndPoint LocalIpEndPoint { get; set; }
        
        internal NetChannel Channel { get; set; }

        protected NetHandler(IPEndPoint local, IPEndPoint remote)
        {
            LocalIpEndPoint = local;
            RemoteIpEndPoint = remote;
        }
        protected void StartRunningThread(int period = 10)
        {
            // Any earlier polling thread is stopped first, so only one loop runs.
            StopRunningThread();

            IsRuning = true;
            RunningThread = new Thread(RunningThreadHandler);
            RunningThread.Start();
        }

        /// <summary>
        /// 卸载定时触发器
        /// </summary>
        protected void StopRunningThread()
        {
            // Cleared before waiting so the loop can see it and end. The wait is capped at about
            // five seconds, after which the reference is dropped even if the thread is still
            // alive.
            IsRuning = false;

            lock (this)
            {
                if (RunningThread != null)
                {
                    var time = DateTime.Now;
                    while (RunningThread.IsAlive && (DateTime.Now - time).TotalSeconds <= 5)
                    {
                        Thread.Sleep(20);
                    }
                    RunningThread = null;
                }
            }
        }

        protected virtual void RunningThreadHandler()
        {
            // The thread-id check also ends an old loop once RunningThread has been replaced or
            // cleared.
            while (IsRuning && Thread.CurrentThread.ManagedThreadId == RunningThread?.ManagedThreadId)
            {
                // Any exception in an iteration is swallowed, and the loop continues after the 20
                // ms pause.
                try
                {
                    if (Socket != null)
                    {
                        // A TCP socket must be connected; a UDP socket is checked for data
                        // regardless.
                        if (Socket.ProtocolType == ProtocolType.Tcp && Socket.Connected || Socket.ProtocolType == ProtocolType.Udp)
                        {
                            if (Socket.Available > 0)
                            {
                                // While data is pending, the loop raises the event, waits 20 ms
                                // and checks again, skipping the disconnect test.
                                OnDataReceived();
                                Thread.Sleep(20);
                                continue;
                            }
                        }
                    }
                    // Poll waits up to 1000 microseconds; a socket that is readable with zero
                    // bytes available means the peer closed. The session is removed on a task, so
                    // this loop is not blocked.
                    if (Socket.Poll(1000, SelectMode.SelectRead) && Socket.Available == 0 || !Socket.Connected)
                    {
                        Task.Factory.StartNew(() =>
                        {
                            (Channel.Parent?.Parent as DAQManager)?.RemoveSession(Socket.ConvertToKey());
                        });
                    }

                }
                catch
                {

                }
                Thread.Sleep(20);

            }
        }
    }
}
