/*
 * Runs the HMI WebSocket endpoint on SuperSocket and bridges its session events to
 * WsWrapperManager. Each connected session is wrapped in a SuperSocketWebSocket and a WsWrapper
 * and kept in a concurrent dictionary keyed by session. Connect, message and close events look the
 * session up there and forward the wrapper to the NewSocket, NewMessage and CloseSocket callbacks.
 * Events flow only after Start succeeds, and Stop does nothing if Start was never called.
 */
using ZALVIRIO.SCADA.HMI;
using SuperSocket.SocketBase.Config;
using SuperSocket.WebSocket;
using System;
using System.Collections.Concurrent;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.HMI.Common;
using ZALVIRIO.SCADA.HMI.WebSocketWrapper;

namespace ZALVIRIO.SCADA.HMI.WebSocketWrapper.SuperSocketWs
{
    /// <summary>
    /// Websocket服务端
    /// </summary>
    public class SuperSocketWsServer
    {
        private WebSocketServer _webSocketServer;
        private readonly WsWrapperManager _wsWrapperManager;

        /// <summary>
        /// 新连接
        /// </summary>
        public Action<WsWrapper> NewSocket { get; set; }

        /// <summary>
        /// 连接关闭
        /// </summary>
        public Action<WsWrapper> CloseSocket { get; set; }

        /// <summary>
        /// 新消息
        /// </summary>
        public Action<WsWrapper, string> NewMessage { get; set; }

        /// <summary>
        /// 客户端字典
        /// </summary>
        private ConcurrentDictionary<WebSocketSession, WsWrapper> _clients = new ConcurrentDictionary<WebSocketSession, WsWrapper>();


        public SuperSocketWsServer(WsWrapperManager wsWrapperManager)
        {
            _wsWrapperManager = wsWrapperManager;
            // Callbacks are taken from the manager once here; the public setters can replace them
            // later, and null callbacks are skipped by ?.Invoke.
            NewSocket = wsWrapperManager.NewSocket;
            CloseSocket = wsWrapperManager.CloseSocket;
            NewMessage = wsWrapperManager.NewMessage;
        }

        /// <summary>
        /// 初始化并启动服务端
        /// </summary>
        public void Start()
        {
            _webSocketServer = new WebSocketServer();

            // Handlers are attached before Setup and Start so that no session event is raised
            // without them.
            _webSocketServer.NewSessionConnected += _wsServer_NewSessionConnected;
            _webSocketServer.NewMessageReceived += _wsServer_NewMessageReceived;
            _webSocketServer.SessionClosed += _webSocketServer_SessionClosed;

            // Listens on all addresses at port 7676, accepts at most 100 connections and allows
            // 6553500 bytes for requests and for each buffer.
            ServerConfig serverConfig = new ServerConfig()
            {
                Ip = "Any",
                Port = 7676,
                MaxConnectionNumber = 100,
                MaxRequestLength = 6553500,
                ReceiveBufferSize = 6553500,
                SendBufferSize = 6553500,
            };

            // On a failed Setup or Start the method only logs and returns, without throwing, so
            // the server stays down.
            if (!_webSocketServer.Setup(serverConfig, logFactory: new NLogFactory()))
            {
                Logger.Warn($"无法使用端口{serverConfig.Port}");
                return;
            }

            if (!_webSocketServer.Start())
            {
                Logger.Warn($"无法启动WebSocket");
                return;
            }
        }

        /// <summary>
        /// 会话关闭事件
        /// </summary>
        private void _webSocketServer_SessionClosed(WebSocketSession session, SuperSocket.SocketBase.CloseReason value)
        {
            Logger.Info($"WebSocket {session.RemoteEndPoint} close {value}");
            // Only sessions that were registered raise CloseSocket; a close for an unknown session
            // is only logged.
            var exist = _clients.TryRemove(session, out WsWrapper socket);
            if (exist)
                CloseSocket?.Invoke(socket);
        }

        /// <summary>
        /// 消息到达事件
        /// </summary>
        private void _wsServer_NewMessageReceived(WebSocketSession session, string value)
        {
            try
            {
                if (_clients.TryGetValue(session, out WsWrapper socket))
                {
                    NewMessage?.Invoke(socket, value);
                }
                else//socket还没连接成功，客户端就开始发送消息过来了
                {
                    // A client may send before NewSessionConnected has added its wrapper, so the
                    // lookup is retried once after 10 ms, blocking the calling thread. A message
                    // still unmatched is logged and dropped.
                    System.Threading.Thread.Sleep(10);
                    if (_clients.TryGetValue(session, out WsWrapper socket1))
                    {
                        NewMessage?.Invoke(socket1, value);
                    }
                    else
                    {
                        Logger.Info("loss" + Environment.NewLine + value);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the message callback are logged here and not passed back to
                // SuperSocket.
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// 新连接
        /// </summary>
        private void _wsServer_NewSessionConnected(WebSocketSession session)
        {
            SuperSocketWebSocket superSocketWebSocket = new SuperSocketWebSocket(session);
            WsWrapper socket = new WsWrapper(_wsWrapperManager.Project, superSocketWebSocket);
            // TryAdd fails only when the session is already present, and then NewSocket is not
            // raised again.
            var exist = _clients.TryAdd(session, socket);
            if (exist)
                NewSocket?.Invoke(socket);

            Logger.Info($"WebSocket {session.RemoteEndPoint} connect");
        }

        /// <summary>
        /// 停止服务端
        /// </summary>
        public void Stop()
        {
            _webSocketServer?.Stop();
        }
    }
}
