/*
 * Listens on one local port and keeps each accepted connection as a Session keyed by its remote
 * "ip:port" text. Accepting chains itself: each callback queues the next accept, sets keepalive
 * and NoDelay, replaces any older session with the same key, and then does one of two things. It
 * wakes a subscribed TcpServerComm whose IP (and port, unless 0) matches, or it starts its own
 * zero-byte receive loop. That loop drains the bytes into the session buffer, cuts complete
 * messages with per-session ResponseInfo clones and raises DataReceived. Sessions marked used by
 * Register are no longer read here, and GetSocket hands out the oldest live matching socket.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace SCADA.Comm
{
    /// <summary>
    /// TCP服务端
    /// </summary>
    public class TcpServer : IDisposable
    {
        /// <summary>
        /// Created once by the constructor. It stays null when the port was found in use, because
        /// the constructor returns first.
        /// </summary>
        private TcpListener Listener { get; set; }

        /// <summary>
        /// Live connections, keyed by RemoteEndPoint text, for example a key ending ":50123".
        /// GetSocket matches clients by prefix or suffix of this key.
        /// </summary>
        private ConcurrentDictionary<string, Session> Session { get; } = new ConcurrentDictionary<string, Session>();

        /// <summary>
        /// 数据接收后,可由识别完整的报文后,触发该事件
        /// </summary>
        public event System.EventHandler<DataReceivedEventArg> DataReceived;

        /// <summary>
        /// 异步接收前,数据保护,用于清除或备份数据
        /// </summary>
        public event System.EventHandler<BeginDataReceiveEventArg> BeginDataReceive;


        /// <summary>
        /// 监听的端口
        /// </summary>
        public int ListenPort { get; private set; }

        /// <summary>
        /// 启动监听
        /// </summary>
        /// <param name="port"></param>
        public TcpServer(int port) : this(port, new ResponseInfo(ResponseType.UnKnown))
        {
        }

        /// <summary>
        /// 启动监听
        /// </summary>
        /// <param name="port"></param>
        public TcpServer(int port, ResponseInfo response) : this(port, new List<ResponseInfo>() { response })
        {
        }

        /// <summary>
        /// Endpoints that TcpServerComm instances wait for, added by Subscribe and searched on
        /// every accept.
        /// </summary>
        private readonly List<SocketSessionInfo> SessionInfos = new List<SocketSessionInfo>();
        /// <summary>
        /// Per-session parsing guard: it holds an entry only while OnDataReceived is cutting
        /// messages for that session ID, so a second parse of the same session is skipped.
        /// </summary>
        private ConcurrentDictionary<string, ResponseInfo> ReceivingSessionResponseInfo = new ConcurrentDictionary<string, ResponseInfo>();

        /// <summary>
        /// Message templates. Each accepted session gets its own clones, so parsing state is never
        /// shared between clients.
        /// </summary>
        private List<ResponseInfo> ResponseInfos = new List<ResponseInfo>();
        /// <summary>
        /// Set by Dispose. It is checked by BeginListen, the retry loop and ClientConnected so that
        /// no new accepts start afterwards.
        /// </summary>
        private bool isDispose = false;


        /// <summary>
        /// 启动监听
        /// </summary>
        /// <param name="port"></param>
        public TcpServer(int port, List<ResponseInfo>? responses)
        {
            // The requested port is stored even when startup is abandoned, so ListenPort always
            // reports it.
            ListenPort = port;
            // If the port is taken, only an error is printed. No listener is created and
            // BeginListen is never called, so this instance accepts nothing.
            if (ListenPort.PortIsUsed())
            {
                ScadaExtersion.PrintTraceError($"本地端口:{port} 已被占用,Tcp服务器无法启动");
                return;
            }

            Listener ??= new TcpListener(IPAddress.Any, ListenPort);

            // With null, ResponseInfos stays empty, and OnDataReceived then discards every
            // received byte. The single-port constructor avoids this by passing one ResponseInfo
            // of type UnKnown.
            if (responses != null)
            {
                ResponseInfos.AddRange(responses);
            }

            BeginListen();
        }

        public override string ToString()
        {
            return $"{Listener.LocalEndpoint}";
        }

        /// <summary>
        /// Adds the subscription. If a matching client already connected before it, the
        /// subscription calls BeginConnect at once instead of waiting for the next accept.
        /// </summary>
        internal void Subscribe(SocketSessionInfo sessionInfo)
        {
            SessionInfos.Add(sessionInfo);
            // Port 0 in the subscription matches any remote port; otherwise both IP and port must
            // be equal.
            if (Session.Any(t => t.Value.IpAddress == sessionInfo.IpAddress && (sessionInfo.Port == 0 || sessionInfo.Port == t.Value.Port)))
            {
                sessionInfo.TcpServerComm.BeginConnect();
            }
        }

        /// <summary>
        /// Only removes the subscription; existing sessions and their sockets are left as they are.
        /// </summary>
        internal void UnSubscribe(SocketSessionInfo sessionInfo)
        {
            SessionInfos.Remove(sessionInfo);
        }

        private void BeginListen()
        {
            if (!isDispose)
            {
                try
                {
                    // Start comes first because BeginAcceptSocket throws on a listener that is not
                    // started.
                    Listener.Start();
                    Listener.BeginAcceptSocket(new AsyncCallback(ClientConnected), Listener);
                }
                catch (System.Exception ex)
                {
                    ex.Print();
                    // A failed start is retried every 5 seconds (50 waits of 100 ms) on a pool
                    // thread, so the constructor returns, with isDispose checked after each wait
                    // so Dispose can stop the retries early.
                    Task.Run(() =>
                    {
                        for (var i = 0; i < 50; i++)
                        {
                            System.Threading.Thread.Sleep(100);
                            if (isDispose)
                                return;
                        }
                        BeginListen();
                    });
                }
            }
        }

        /// <summary>
        /// Accept callback, which runs once per accepted client.
        /// </summary>
        private void ClientConnected(IAsyncResult ar)
        {
            try
            {
                if (isDispose) return;

                // The listener travels as the async state, so the same callback can queue the next
                // accept on it.
                var listener = (TcpListener)ar.AsyncState!;
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // The next accept is queued on another task so a slow callback does not
                        // hold up new clients, and before this socket is taken and set up, so a
                        // failure there does not stop the server accepting.
                        listener.BeginAcceptSocket(new AsyncCallback(ClientConnected), listener);
                    }
                    catch (System.Exception ex)
                    {
                        ex.Print();
                    }
                });
                // The accepted socket is taken only after the next accept has been queued.
                var socket = listener!.EndAcceptSocket(ar);
                // IOControl(KeepAliveValues) is Windows-only (PlatformNotSupportedException elsewhere),
                // so other systems set the same idle time and probe interval (in seconds) as options.
                if (System.OperatingSystem.IsWindows())
                    SocketEx.KeepAlive(socket, 1, 30000, 10000);
                else
                {
                    // The option values here are seconds, which match the 30000/10000 millisecond
                    // values on Windows.
                    socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
                    socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveTime, 30);
                    socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveInterval, 10);
                }
                // Turns off Nagle batching so short request frames are sent without delay.
                socket.NoDelay = true;
                var endpoint = (IPEndPoint)socket.RemoteEndPoint!;
                // The session ID is the remote endpoint text. TcpServerComm computes the same text
                // from the socket it receives, so CloseSocket and Register find this entry.
                var sessionID = socket.RemoteEndPoint!.ToString()!;
                var remoteIp = endpoint.Address.ToString();
                var remotePort = endpoint.Port;

                // Each session gets cloned ResponseInfos so that its parsing state does not leak
                // into other clients.
                var session = new Session()
                {
                    SessionID = sessionID,
                    Socket = socket,
                    IpAddress = remoteIp,
                    Port = remotePort,
                    ResponseInfos = ResponseInfos.Select(t => t.Clone()).ToList(),
                };

                // A reconnect from the same ip:port first closes and drops the stale entry, so the
                // TryAdd that follows succeeds.
                CloseSocket(sessionID);
                Session.TryAdd(sessionID, session);
                // Only the first matching subscription is used, with port 0 acting as a wildcard.
                SocketSessionInfo? sessionInfo = SessionInfos.Where(t => t.IpAddress == remoteIp && (t.Port == 0 || t.Port == remotePort)).FirstOrDefault();
                if (sessionInfo != null)
                {
                    // The subscribed channel fetches and registers this socket itself, so the
                    // server starts no receive for it.
                    sessionInfo.TcpServerComm.BeginConnect();
                }
                else
                {
                    // A zero-byte receive completes when data arrives or the peer closes, without
                    // consuming anything. SocketReceived then reads what Available reports.
                    socket.BeginReceive(session.SocketBuff, 0, 0, SocketFlags.None, new AsyncCallback(SocketReceived), session);
                }

                // Raised for every accepted client, whether or not a subscription took the socket.
                NewSessionAccepted?.Invoke(this, new NewSessionAcceptedEventArgs() { Session = session });

                ScadaExtersion.PrintDebugLine($"{sessionID} accepted on {ListenPort}");
            }
            catch (System.Exception ex)
            {
                ex.Print();
            }
        }


        private void SocketReceived(IAsyncResult ar)
        {
            Session session = (Session)ar.AsyncState!;
            try
            {
                //即使客户端关闭,session.socket任然是已连接的
                if (session.Socket.Connected)
                {
                    // After the zero-byte receive completes, Available being 0 means the peer has
                    // closed, even though Connected stays true.
                    var canRead = session.Socket!.Available;
                    if (canRead > 0)
                    {
                        // A session claimed through Register is not read and not re-armed, so this
                        // loop ends and the channel owns all reading.
                        if (!session.IsUsed)
                        {
                            while (canRead > 0)
                            {
                                // Each read is capped at the buffer length. With a 1024-byte
                                // buffer and 2500 bytes available, the reads are 1024, 1024 and
                                // 452.
                                var actRead = session.Socket.Receive(session.SocketBuff
                                    , Math.Min(canRead, session.SocketBuff!.Length), SocketFlags.None);

                                session.ReceiveBuffer.AddRange(session.SocketBuff.Take(actRead));
                                canRead -= actRead;

                                // A 0-byte read ends the loop even when Available promised more,
                                // so it cannot spin.
                                if (actRead == 0)
                                {
                                    break;
                                }
                            }
                            // Bytes that do not yet form a complete message stay in the buffer,
                            // so a message split across two reads is completed by the next one.
                            OnDataReceived(session);
                            // Re-arms the zero-byte wait for the next burst of data.
                            session.Socket.BeginReceive(session.SocketBuff, 0, 0, SocketFlags.None, new AsyncCallback(SocketReceived), session);
                        }
                    }
                    else
                    {
                        // On peer close, an unclaimed session is closed and dropped; a claimed one
                        // is left to its channel.
                        if (!session.IsUsed)
                        {
                            session.Socket.SafeClose();
                            Session.TryRemove(session.SessionID, out _);
                        };
                    }
                }
                else
                {
                    // Connected false: the entry is dropped without calling SafeClose.
                    Session.TryRemove(session.SessionID, out _);
                }
            }
            catch (System.Exception ex)
            {
                // 10054 is the Windows connection-reset code, logged as a plain disconnect. Every
                // failure, reset or not, removes the session.
                if ((ex as SocketException)?.ErrorCode == 10054)
                {
                    ScadaExtersion.PrintDebugLine(session.SessionID + " disconnected!");
                }
                else
                {
                    ex.Print();
                }
                Session.TryRemove(session.SessionID, out _);
            }
        }

        /// <summary>
        /// 关闭客户端
        /// </summary>
        /// <param name="sessionId"></param>
        public void CloseSocket(string sessionId)
        {
            // An unknown ID does nothing. When found, the entry is removed before its socket is
            // closed.
            if (Session.TryRemove(sessionId, out Session? session))
            {
                session.Socket.SafeClose();
            }
        }

        /// <summary>
        /// 获得Tcp客户端连接(没有客户端,则为null)
        /// </summary>
        /// <returns></returns>
        public Socket? GetSocket(string iPaddress, int port)
        {
            // IPAddress.Parse throws FormatException on text that is not an address.
            var ipaddr = IPAddress.Parse(iPaddress);
            string filterString = "";
            // Port 0 filters on the IP alone, so any "ip:n" key matches; otherwise the key must
            // equal "ip:port".
            if (port == 0)
            {
                filterString = $"{ipaddr}";
            }
            else
            {
                filterString = $"{ipaddr}:{port}";
            }

            // The IPAddress.Any text with port 0 takes every session; that text with a port
            // matches keys ending ":port". In all cases the oldest session (by CreateTime) is
            // tried first.
            var sessions = (iPaddress == IPAddress.Any.ToString() && port == 0) ? Session.OrderBy(t => t.Value.CreateTime)
                : iPaddress == IPAddress.Any.ToString() ? Session.Where(t => t.Key.EndsWith($":{port}")).OrderBy(t => t.Value.CreateTime)
                : Session.Where(t => t.Key == filterString || t.Key.StartsWith($"{filterString}:")).OrderBy(t => t.Value.CreateTime);

            Socket? socket = null;
            if (sessions != null)
            {
                foreach (var item in sessions)
                {
                    // Dead sessions passed over before the first live one are dropped from the
                    // dictionary. Later entries are not checked.
                    if (item.Value.Socket.IsConnected())
                    {
                        socket = item.Value.Socket;
                        break;
                    }
                    Session.TryRemove(item.Key, out _);
                }
            }
            return socket;
        }


        /// <summary>
        /// Cuts complete messages from the session buffer and raises DataReceived for each one.
        /// </summary>
        private void OnDataReceived(Session session)
        {
            if (session.ResponseInfos?.Count > 0)
            {
                foreach (ResponseInfo rep in session.ResponseInfos)
                {
                    // If another thread is already parsing this session, TryAdd fails and this
                    // ResponseInfo is skipped. The bytes stay buffered for the next receive.
                    var lockKey = session.SessionID;
                    if (!string.IsNullOrEmpty(lockKey))
                    {
                        if (ReceivingSessionResponseInfo.TryAdd(lockKey, rep))
                        {

                            try
                            {
                                // The ResponseInfo shares the session's buffer list, so each
                                // removal below consumes from the session. The finally block
                                // detaches the buffer again.
                                rep.ReceiveBuffer = session.ReceiveBuffer;
                                while (true)
                                {
                                    // The loop repeats while CheckResponseInfo reports a complete
                                    // package and its length, so several messages from one read
                                    // are all delivered.
                                    var checkOK = rep.CheckResponseInfo(1, out int responsePackageLength);
                                    if (!checkOK) { break; };
                                    if (rep.ReceiveBuffer.Count > 0)
                                    {
                                        // The first package-length bytes are removed and passed
                                        // on. Both the sender and Comm are the session.
                                        var data = rep.ReceiveBuffer.GetAndRemoveRange(0, responsePackageLength).ToList();
                                        DataReceived?.Invoke(session, new DataReceivedEventArg() { Comm = session, ReceivedData = data, ResponseInfo = rep });
                                    }
                                }
                            }
                            catch (System.Exception ex)
                            {
                                System.Console.WriteLine(ex?.ToString());
                            }
                            finally
                            {
                                // Runs even after an exception, so the guard never stays locked
                                // for this session.
                                ReceivingSessionResponseInfo.TryRemove(lockKey, out _);
                                rep.ReceiveBuffer = null;
                            }
                        }
                        else
                        {
                            System.Console.WriteLine("Session add fail");
                        }
                    }
                    else
                    {
                        System.Console.WriteLine(lockKey);
                    }
                }
            }
            else
            {
                // Without any ResponseInfo, all buffered bytes are dropped so that the buffer does
                // not grow.
                session.ReceiveBuffer.GetAndRemoveRange(0, session.ReceiveBuffer.Count);
            }
        }

        public void Dispose()
        {
            isDispose = true;
            Listener?.Stop();
            // Only Broadcast also locks on this dictionary; other accesses rely on its concurrent
            // methods.
            lock (Session)
            {
                var all = Session.Values.ToList();
                foreach (var item in all)
                {
                    item.Socket.SafeClose();
                    item.SocketBuff = null;
                }

                foreach (var item in ReceivingSessionResponseInfo)
                {
                    // Disposes ResponseInfos that are in the middle of parsing when Dispose runs.
                    item.Value.Dispose();
                }

                Session.Clear();
                ReceivingSessionResponseInfo.Clear();
            }
            // The null-conditional access covers the case where no listener was ever created.
            ScadaExtersion.PrintDebugLine($"{Listener?.LocalEndpoint} stop!");
        }

        /// <summary>
        /// 广播发送
        /// </summary>
        /// <param name="bytes"></param>
        public void Broadcast(byte[] bytes)
        {
            // Sends the same bytes to every session at this moment.
            lock (Session)
            {
                var all = Session.ToList();
                foreach (var item in all)
                {
                    try
                    {
                        item.Value.Socket.Send(bytes);
                    }
                    catch (System.Exception)
                    {
                        // A session whose send throws is dropped from the dictionary.
                        Session.TryRemove(item.Key, out _);
                    }
                }
            };
        }

        /// <summary>
        /// 登记占用
        /// </summary>
        /// <param name="sessionId"></param>
        internal void Register(string sessionId)
        {
            // Marks the session as claimed by a channel, so SocketReceived stops reading it. An
            // unknown ID is ignored.
            if (Session.TryGetValue(sessionId, out Session? session))
            {
                session.IsUsed = true;
            }
        }

        /// <summary>
        /// 释放占用
        /// </summary>
        /// <param name="sessionId"></param>
        internal void UnRegister(string sessionId)
        {
            // Only clears the flag; it starts no new receive for the session.
            if (Session.TryGetValue(sessionId, out Session? session))
            {
                session.IsUsed = false;
            }
        }

        /// <summary>
        /// Raised after each accepted session is stored and routed.
        /// </summary>
        public event System.EventHandler<NewSessionAcceptedEventArgs>? NewSessionAccepted;
    }

    /// <summary>
    /// 新Session接受包含的参数
    /// </summary>
    public class NewSessionAcceptedEventArgs : System.EventArgs
    {
        /// <summary>
        /// The session that was just accepted.
        /// </summary>
        public Session? Session { get; set; }
    }
}
