using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.SuperSocket.Command;
using ZALVIRIO.SCADA.SuperSocket.Message;
using ZALVIRIO.SCADA.SuperSocket.Server;

namespace ZALVIRIO.SCADA.SuperSocket
{
    /// <summary>
    /// TCP server of the link: accepts sessions on ListenPort, greets each one, raises
    /// MessageRecevied for every message and keeps the sessions by id.
    /// </summary>
    public class SocketServer : ISockectServer
    {
        /// <summary>
        /// The first message each new session gets; clients skip it.
        /// </summary>
        public const string WelcomeMessage = "Welcome to MELLARIA-SuperSocket-Server";

        private readonly SocketServerConfig _config;
        private readonly ConcurrentDictionary<string, MyAppSession> _sessions = new ConcurrentDictionary<string, MyAppSession>();
        private TcpListener _listener;
        private Timer _heartBeatTimer;
        private volatile bool _running;

        public event Action<MyAppSession> NewSessionConnected;

        public event EventHandler<MessageArgs> MessageRecevied;

        public event EventHandler<SocketErrorArgs> Error;

        public SocketServer(SocketServerConfig config)
        {
            _config = config ?? new SocketServerConfig();
        }

        /// <summary>
        /// The session with this id while it is open, else null.
        /// </summary>
        public MyAppSession GetSessionByID(string sessionId)
        {
            if (sessionId == null) return null;
            return _sessions.TryGetValue(sessionId, out var session) ? session : null;
        }

        /// <summary>
        /// False (and the Error event) when the port cannot be opened.
        /// </summary>
        public bool Start()
        {
            if (_running) return true;
            try
            {
                var address = string.IsNullOrEmpty(_config.Ip) ? IPAddress.Any : IPAddress.Parse(_config.Ip);
                _listener = new TcpListener(address, _config.ListenPort);
                _listener.Start();
            }
            catch (Exception ex)
            {
                _listener = null;
                OnError($"Listen on port {_config.ListenPort} failed", ex);
                return false;
            }

            _running = true;
            var listener = _listener;
            new Thread(() => AcceptLoop(listener)) { IsBackground = true, Name = "SocketServer:" + _config.ListenPort }.Start();

            if (_config.IsEnableHeartBeat)
            {
                _heartBeatTimer = new Timer(HeartBeat, null, _config.HeartBeatInterval, _config.HeartBeatInterval);
            }
            return true;
        }

        public void Stop()
        {
            if (!_running) return;
            _running = false;
            _heartBeatTimer?.Dispose();
            _heartBeatTimer = null;
            try { _listener?.Stop(); } catch { }
            _listener = null;
            foreach (var session in _sessions.Values)
            {
                session.Close();
            }
            _sessions.Clear();
        }

        private void AcceptLoop(TcpListener listener)
        {
            while (_running)
            {
                Socket socket;
                try
                {
                    socket = listener.AcceptSocket();
                }
                catch (Exception ex)
                {
                    if (_running) OnError("Accept failed", ex);
                    return;
                }

                var session = new MyAppSession(socket);
                _sessions[session.SessionID] = session;
                new Thread(() => ReceiveLoop(session)) { IsBackground = true, Name = "Session:" + session.SessionID }.Start();
            }
        }

        private void ReceiveLoop(MyAppSession session)
        {
            try
            {
                try
                {
                    session.Send(WelcomeMessage);
                    NewSessionConnected?.Invoke(session);
                }
                catch (Exception ex)
                {
                    OnError("New session " + session.SessionID, ex);
                }

                while (_running && session.Connected)
                {
                    var message = session.Receive();
                    if (message == null) break;
                    session.LastActiveTime = DateTime.Now;
                    if (message.Key == FrameStream.HeartBeatKey) continue;

                    var args = new MessageEventArgs(session, message);
                    if (_config.IsSyncInvoke)
                    {
                        Raise(args);
                    }
                    else
                    {
                        Task.Run(() => Raise(args));
                    }
                }
            }
            catch (Exception ex)
            {
                // A session closed on purpose (Stop, heartbeat) also ends here; only other
                // faults are reported.
                if (_running && session.Connected) OnError("Session " + session.SessionID + " dropped", ex);
            }
            finally
            {
                session.Close();
                _sessions.TryRemove(session.SessionID, out _);
            }
        }

        private void Raise(MessageArgs args)
        {
            try
            {
                MessageRecevied?.Invoke(this, args);
            }
            catch (Exception ex)
            {
                OnError("MessageRecevied handler failed", ex);
            }
        }

        private void HeartBeat(object state)
        {
            var deadline = DateTime.Now.AddMilliseconds(-3.0 * _config.HeartBeatInterval);
            foreach (var session in _sessions.Values)
            {
                try
                {
                    if (session.LastActiveTime < deadline)
                        session.Close();
                    else
                        session.Send(new MessageRequestInfo { Key = FrameStream.HeartBeatKey });
                }
                catch
                {
                    // Send has already closed the session; its receive loop removes it.
                }
            }
        }

        private void OnError(string error, Exception exception)
        {
            try
            {
                Error?.Invoke(this, new SocketErrorArgs(error, exception));
            }
            catch
            {
            }
        }
    }
}
