/*
 * Implements BaseComm over a socket that connects in the background and reconnects after loss.
 * BeginConnect starts at most one TryConnect task. That task retries GetNewSocket about every 3 s
 * while the route is good and the channel is not paused, then records the endpoints, starts
 * asynchronous receiving and marks the channel Connected. SocketReceived copies each chunk out of
 * the shared SocketBuff into ReceiveBuffer, rearms the next receive and passes control to
 * OnDataReceived. A zero-length read, a closed socket or an exception disposes the socket and
 * reconnects after 5 s. Pause, Resume, Restart and Dispose coordinate through lock(this) and the
 * IsPaused, IsTryConnecting and IsDisposed flags.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace SCADA.Comm
{
    public abstract class BaseSocketComm : BaseComm
    {
        private Socket _socket;

        /// <summary>
        /// Assigning a different socket derives ConnectState from it: null gives UnKonwn, otherwise
        /// Connected or UnConnect according to Socket.Connected.
        /// </summary>
        protected Socket Socket
        {
            get => _socket;
            set
            {
                if (value != _socket)
                {
                    _socket = value;

                    if (_socket == null)
                    {
                        ConnectState = ConnectStates.UnKonwn;
                        return;
                    }
                    else
                    {
                        ConnectState = Socket.Connected ? ConnectStates.Connected : ConnectStates.UnConnect;
                        return;
                    }
                }
            }
        }

        public IPEndPoint LocalPoint { get; protected set; }

        public IPEndPoint RemotePoint { get; protected set; }

        private int NullDataCnt { get; set; } = 0;

        /// <summary>
        /// Appears only in the CommInfo text. SendBytes and SocketReceived check the live socket's
        /// own ProtocolType instead.
        /// </summary>
        private ProtocolType ProtocolType { get; set; }

        /// <summary>
        /// 本地主机的IP地址/目的设备的IP地址
        /// </summary>
        private string _IPAddress;

        /// <summary>
        /// Changing it rebuilds CommInfo before notifying. TryConnect overwrites it with the
        /// address actually connected to.
        /// </summary>
        public string IPAddress
        {
            get => _IPAddress;
            protected set
            {
                if (value != _IPAddress)
                {
                    _IPAddress = value;
                    OnCommInfoChanged();
                    OnPropertyChanged(nameof(IPAddress));
                }
            }
        }

        /// <summary>
        /// Socket通讯端口号 这个号一般hi=根目的机通讯的时候使用
        /// </summary>
        private int _Port;

        public int Port
        {
            get => _Port;
            protected set
            {
                if (value != _Port)
                {
                    _Port = value;
                    OnCommInfoChanged();
                    OnPropertyChanged(nameof(Port));
                }
            }
        }

        /// <summary>
        /// Starts equal to Port. TryConnect replaces it with the bound local port, and UDP sends
        /// are broadcast to this port.
        /// </summary>
        private int _LocalPort;

        /// <summary>
        /// socket通讯的 本地端口
        /// </summary>
        public int LocalPort
        {
            get => _LocalPort;
            set
            {
                if (value != _LocalPort)
                {
                    _LocalPort = value;
                    OnPropertyChanged(nameof(LocalPort));
                }
            }
        }

        /// <summary>
        /// Rebuilds CommInfo from the protocol, address, port and local port, followed by
        /// RespondTimeOut and MinInterval in parentheses, e.g. "(500,0)" with the defaults.
        /// </summary>
        internal override void OnCommInfoChanged()
        {
            CommInfo =
                $"{ProtocolType}:{IPAddress}:{Port},{LocalPort}({RespondTimeOut},{MinInterval})";
            OnPropertyChanged(CommInfo);
        }

        /// <summary>
        /// One 100 KiB receive buffer shared by every BeginReceive. SocketReceived copies the
        /// received bytes out before rearming, so the next receive cannot overwrite them.
        /// </summary>
        protected byte[] SocketBuff { get; set; } = new byte[102400];

        /// <summary>
        /// True from BeginConnect until TryConnect either connects or sees a pause. This keeps a
        /// single connect task at a time, and Restart is skipped while it is set.
        /// </summary>
        private bool IsTryConnecting { get; set; } = false;

        private AutoResetEvent ConnectLock { get; set; } = new AutoResetEvent(false);

        /// <summary>
        /// Backed by this class's own _ConnectState field. It passes the previous state to
        /// OnConnectStateChanged and raises no PropertyChanged.
        /// </summary>
        public override ConnectStates ConnectState
        {
            get => _ConnectState;
            set
            {
                if (_ConnectState != value)
                {
                    ConnectStates oldState = _ConnectState;
                    _ConnectState = value;
                    OnConnectStateChanged(value, oldState);
                }
            }
        }

        /// <summary>
        /// An address that cannot be parsed is logged and the constructor returns early, with no
        /// connect attempt. LocalPort starts equal to the remote port. BeginConnect here starts the
        /// connect task before the derived constructor body has run.
        /// </summary>
        protected BaseSocketComm(string ipAddr, int port, ProtocolType protocolType)
        {
            #region 合法性判断

            try
            {
                var ip = System.Net.IPAddress.Parse(ipAddr);
                IPAddress = ip.ToString();
            }
            catch (Exception e)
            {
                $"{CommInfo}\r\n {e}".PrintDebugLine();
                return;
            }

            Port = port;
            LocalPort = port;
            ProtocolType = protocolType;

            #endregion

            CommInfo = $"{protocolType}:{IPAddress}:{port}({RespondTimeOut},{MinInterval})";
            BeginConnect();
        }

        /// <summary>
        /// UDP sockets are read whatever Connected says. The order of steps matters:
        /// OnBeginDataReceive sees the buffer before the new chunk is added, the chunk is copied
        /// out of SocketBuff before BeginReceive is rearmed, and LastDataReceivedTime is updated
        /// only after the stale check has used it.
        /// </summary>
        protected void SocketReceived(IAsyncResult ar)
        {
            Socket socket = ar.AsyncState as Socket;
            try
            {
                if (socket.Connected || socket.ProtocolType == ProtocolType.Udp)
                {
                    int dataLength = socket.EndReceive(ar);
                    if (dataLength > 0)
                    {
                        OnBeginDataReceive();
                        var realData = new byte[dataLength];
                        Array.Copy(SocketBuff, 0, realData, 0, dataLength);
                        ReceiveBuffer.AddRange(realData);
                        if (!IsDisposed)
                        {
                            socket?.BeginReceive(SocketBuff, 0, SocketBuff.Length, SocketFlags.None,
                                SocketReceived, socket);
                        }

                        LastDataReceivedTime = DateTime.UtcNow;
                        OnDataReceived(new DataArrived() {ArrivedDataCount = dataLength});
                    }
                    else
                    {
                        OnUnConnected();
                        ExceptionHannder(socket);
                    }
                }
                else
                {
                    OnUnConnected();
                    ExceptionHannder(socket);
                }
            }
            catch (Exception e)
            {
                // 10054 is the Windows Sockets code for a connection reset by the peer; it gets a
                // short log line, while other errors are logged in full.
                var sktEx = e as SocketException;
                if (sktEx != null && sktEx.ErrorCode == 10054)
                {
                    (CommInfo + " disconnected!").PrintDebugLine();
                }
                else
                {
                    $"{CommInfo}\r\n {e}".PrintDebugLine();
                }

                OnUnConnected();
                ExceptionHannder(socket);
            }
        }

        /// <summary>
        /// Marks the channel UnConnect. Unless it is paused or disposed, it disposes the socket,
        /// waits 5 s in 100 ms steps (returning at once on disposal) and starts a new connect
        /// attempt, all on the receive callback's thread.
        /// </summary>
        private void ExceptionHannder(Socket socket)
        {
            ConnectState = ConnectStates.UnConnect;
            if (!IsPaused && !IsDisposed)
            {
                //彻底断开，重新连接
                socket?.Dispose();
                for (int i = 0; i < 50; i++)
                {
                    Thread.Sleep(100);
                    if(IsDisposed)
                        return;
                }

                BeginConnect();
            }
        }

        /// <summary>
        /// IsTryConnecting is checked and set together under lock(this), so a second caller only
        /// logs and returns instead of starting a parallel TryConnect.
        /// </summary>
        internal virtual void BeginConnect()
        {
            lock (this)
            {
                if (IsTryConnecting)
                {
                    (CommInfo +  " connection is trying").PrintDebugLine();
                    return;
                }
                else
                {
                    IsTryConnecting = true;
                }
            }

            Task.Factory.StartNew(TryConnect);
        }

        /// <summary>
        /// State is computed once from RouteOK on entry. Each pass logs at most once a minute,
        /// tries GetNewSocket if the route is good and the channel is not paused, stops if
        /// Simulated or paused, and otherwise waits 3 s.
        /// </summary>
        private void TryConnect()
        {
            State = RouteOK() ? CommWayState.Good : CommWayState.Break;
            while (!IsDisposed)
            {
                try
                {
                    if ((DateTime.UtcNow - LastPrintConnectLogTime).TotalMinutes > 1)
                    {
                        ($"{CommInfo} try connecting…… ,  CommState:{State} ")
                            .PrintDebugLine();
                        LastPrintConnectLogTime = DateTime.UtcNow;
                    }

                    if ((State == CommWayState.Good) && !IsPaused)
                    {
                        OnBeginConnect();
                        var s = GetNewSocket();
                        if (s != null)
                        {
                            // Dispose takes the same lock. Either it has already run, in which
                            // case the new socket is closed, or it waits until setup is complete.
                            lock (this)
                            {
                                if (IsDisposed)
                                {
                                    s.SafeClose();
                                    return;
                                }

                                LocalPoint = s.LocalEndPoint as IPEndPoint;
                                // A UDP socket has no remote endpoint, so RemotePoint stays unset
                                // and the address and ports are not overwritten.
                                if (!(this is UdpComm))
                                {
                                    RemotePoint = s.RemoteEndPoint as IPEndPoint;
                                }

                                s.BeginReceive(SocketBuff, 0, SocketBuff.Length, SocketFlags.None,
                                    SocketReceived, s);
                                $"{CommInfo} connected success,local {LocalPoint},remote {RemotePoint}"
                                    .PrintDebugLine();
                                if (RemotePoint != null)
                                {
                                    IPAddress = RemotePoint.Address.ToString();
                                    Port = RemotePoint.Port;
                                    LocalPort = LocalPoint.Port;
                                }

                                // Assigning Socket sets ConnectState from Socket.Connected. The
                                // explicit assignment that follows makes it Connected even for a
                                // socket that reports not connected, such as UDP.
                                Socket = s;
                                ConnectState = ConnectStates.Connected;
                                IsTryConnecting = false;
                                OnCommInfoChanged();
                                OnConnected();
                            }

                            return;
                        }
                    }

                    // Reached only when no socket was obtained on this pass.
                    if (Simulated)
                    {
                        ConnectState = ConnectStates.Connected;
                        return;
                    }

                    if (IsPaused)
                    {
                        IsTryConnecting = false;
                        return;
                    }

                    // Waits 3 s in 100 ms steps, leaving early on a pause. If disposed, the outer
                    // loop ends after the wait.
                    for (int i = 0; i < 30; i++)
                    {
                        Thread.Sleep(100);
                        if (IsPaused)
                        {
                            IsTryConnecting = false;
                            return;
                        }

                        if (IsDisposed)
                        {
                            Socket.SafeClose();
                        }
                    }
                }
                catch (Exception e)
                {
                    $"{CommInfo}\r\n {e}".PrintDebugLine();
                }
            }
        }

        /// <summary>
        /// 获取一个新的Socket
        /// </summary>
        /// <returns></returns>
        protected virtual Socket GetNewSocket()
        {
            // Returns null here, which makes TryConnect wait and retry; derived classes supply the
            // real socket.
            return null;
        }

        /// <summary>
        /// During a connect attempt it only sets the flag and signals ConnectLock; TryConnect sees
        /// IsPaused and stops. Otherwise it closes the socket, and the receive callback's
        /// ExceptionHannder then sees IsPaused and does not reconnect.
        /// </summary>
        public override void Pause()
        {
            lock (this)
            {
                IsPaused = true;
                if (IsTryConnecting)
                {
                    ConnectLock.Set();
                }
                else
                {
                    Trace.WriteLine(CommInfo + " PAUSE");
                    Socket.SafeClose();
                }
            }
        }

        /// <summary>
        /// Clears IsPaused and starts a connect attempt. If one is already running, BeginConnect
        /// just logs.
        /// </summary>
        public override void Resume()
        {
            lock (this)
            {
                if (IsPaused)
                {
                    IsPaused = false;
                }
            }

            BeginConnect();
        }

        /// <summary>
        /// Codes describing socket failures; GetErrorDes looks up a positive FailCode here.
        /// </summary>
        internal override void InitErrorDic()
        {
            _ErrorDic.Add(1000, "buffer 为 null");
            _ErrorDic.Add(1002, "尝试访问套接字时发生错误");
            _ErrorDic.Add(1003, "socket 已经关闭");
            _ErrorDic.Add(1004, "本地主机地址不存在");
            _ErrorDic.Add(1005, "连接建立不成功或者连接已断开");
        }

        /// <summary>
        /// Reports a usable route here, so State becomes Good and connection attempts go ahead.
        /// </summary>
        public override bool RouteOK()
        {
            return true;
        }

        /// <summary>
        /// Separate from the base class field of the same name; only the overriding ConnectState
        /// uses this one.
        /// </summary>
        private ConnectStates _ConnectState = ConnectStates.UnKonwn;

        /// <summary>
        /// Reads and discards anything the socket has pending, 1024 bytes at a time, then empties
        /// ReceiveBuffer so earlier stray data is not taken as part of the coming reply.
        /// </summary>
        internal void ClearBuff()
        {
            var bbb = new byte[1024];
            while (Socket?.Connected == true && Socket?.Available > 0)
            {
                Socket.Receive(bbb);
            }

            ReceiveBuffer.Clear();
        }

        /// <summary>
        /// Resets SocketWait and clears stale input first, so the following read waits only for the
        /// reply to this request. UDP sends go to the broadcast address on LocalPort. A short send
        /// is logged and returns false. A missing socket or a dead TCP connection counts as a
        /// missed response in NoResponseCnt, which can trigger Restart.
        /// </summary>
        public override bool SendBytes(IEnumerable<byte> bytes)
        {
            SocketWait.Reset();
            ClearBuff();
            if (Socket != null && (Socket.IsConnected() || Socket.ProtocolType == ProtocolType.Udp))
            {
                try
                {
                    int sendByte = 0;
                    if (Socket.ProtocolType == ProtocolType.Udp)
                    {
                        sendByte = Socket.SendTo(bytes.ToArray(), new IPEndPoint(System.Net.IPAddress.Broadcast, LocalPort));
                    }
                    else
                    {
                        sendByte = Socket.Send(bytes.ToArray());
                    }

                    if (sendByte != bytes.Count())
                    {
                        (CommInfo + " socket 发送字节数和要发送的字节数不匹配").PrintDebugLine();
                        return false;
                    }

                    SendCount += sendByte;
                    SendPackagesCount++;
                    return true;
                }
                catch (Exception e)
                {
                    $"{CommInfo}\r\n {e}".PrintDebugLine();
                }
            }
            else
            {
                NoResponseCnt++;
            }

            return false;
        }

        #region 关闭方法

        /// <summary>
        /// Runs under lock(this), so it cannot interleave with connection setup in TryConnect.
        /// base.Dispose sets IsDisposed first, which ends the connect and reconnect loops, and then
        /// the socket is closed.
        /// </summary>
        public override void Dispose()
        {
            lock (this)
            {
                if (IsDisposed)
                {
                    return;
                }

                base.Dispose();
                ConnectLock.Set();
                Socket.SafeClose();
            }
        }

        /// <summary>
        /// Skipped while a connect attempt is running. Otherwise it holds lock(this) through the
        /// base Restart's 3 s wait, so Dispose and other lock holders wait. Pause and Resume
        /// re-enter the same lock on this thread.
        /// </summary>
        public override void Restart()
        {
            lock (this)
            {
                if (IsTryConnecting)
                {
                    return;
                }

                base.Restart();
            }
        }

        #endregion
    }
}
