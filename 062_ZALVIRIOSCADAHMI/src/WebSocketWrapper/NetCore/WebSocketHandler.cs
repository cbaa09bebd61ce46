/*
 * Tracks connected websocket clients, mapping each raw WebSocket to the WsWrapper created for it.
 * Connect, message and disconnect events go to callbacks taken from WsWrapperManager. The
 * middleware calls OnConnected, Receive and OnDisconnected, and NetCoreWebSocket also calls
 * OnDisconnected after a failed send.
 */
using System;
using System.Collections.Concurrent;
using System.Net.WebSockets;

namespace ZALVIRIO.SCADA.HMI.WebSocketWrapper.NetCore
{
    public class WebSocketHandler
    {
        ConcurrentDictionary<WebSocket, WsWrapper> _clients = new ConcurrentDictionary<WebSocket, WsWrapper>();
        WsWrapperManager _wsWrapperManager;
        public WebSocketHandler(WsWrapperManager wsWrapperManager)
        {
            _wsWrapperManager = wsWrapperManager;
            // The callbacks are read once here. Assigning these properties later changes what this
            // handler invokes.
            NewSocket = wsWrapperManager.NewSocket;
            CloseSocket = wsWrapperManager.CloseSocket;
            NewMessage = wsWrapperManager.NewMessage;

        }
        public Action<WsWrapper> NewSocket { get; set; }
        public Action<WsWrapper> CloseSocket { get; set; }
        public Action<WsWrapper, string> NewMessage { get; set; }
        public void OnConnected(WebSocket socket)
        {
            var hmiWs = new NetCoreWebSocket(socket, this);
            var wsWrapper = new WsWrapper(_wsWrapperManager.Project, hmiWs);
            _clients.TryAdd(socket, wsWrapper);
            NewSocket?.Invoke(wsWrapper);
        }

        public void OnDisconnected(WebSocket socket)
        {
            // TryRemove makes repeated calls harmless: a second call for the same socket finds
            // nothing and raises no event.
            if(_clients.TryRemove(socket,out var wsWrapper))
            {
                CloseSocket?.Invoke(wsWrapper);
            }
        }

        public void Receive(WebSocket socket, WebSocketReceiveResult result, string receivedMessage)
        {
            // Messages from sockets not in the dictionary are dropped. The receive result is not
            // used.
            if(_clients.TryGetValue(socket,out var wswrapper))
            {
                NewMessage?.Invoke(wswrapper, receivedMessage);
            }
        }
    }
}
