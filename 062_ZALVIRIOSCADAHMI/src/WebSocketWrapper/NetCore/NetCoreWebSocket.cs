/*
 * Wraps one ASP.NET Core WebSocket as an HMIWebSocket for outgoing text. Send returns at once and
 * starts an unawaited send. A semaphore lets only one send run at a time. The first failure closes
 * the socket, blocks further sends and reports the disconnect to WebSocketHandler.
 */
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;

namespace ZALVIRIO.SCADA.HMI.WebSocketWrapper.NetCore
{
    public class NetCoreWebSocket : HMIWebSocket
    {
        private WebSocket _webSocket;
        private readonly WebSocketHandler _wsHandle;
        public override bool Connected => _webSocket.State == WebSocketState.Open;

        /// <summary>
        /// Cleared after a failed send so that later Send calls return without trying.
        /// </summary>
        private bool _running = true;
        /// <summary>
        /// Has one permit, so concurrent sends wait here; a WebSocket allows only one outstanding
        /// send.
        /// </summary>
        private readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1, 1);
        public NetCoreWebSocket(WebSocket webSocket,WebSocketHandler wsHandle)
        {
            _webSocket = webSocket;
            this._wsHandle = wsHandle;
        }
        public override void Send(string message)
        {
            if(_webSocket.State != WebSocketState.Open || !_running)
            {
                return;
            }
            SendAsync(message);
        }
        /// <summary>
        /// Declared async void, so callers cannot observe completion or errors. Failures are
        /// handled in the catch below rather than propagated.
        /// </summary>
        public async void SendAsync(string message)
        {
            try
            {
                byte[] data = Encoding.UTF8.GetBytes(message);
                await _sendLock.WaitAsync().ConfigureAwait(false);
                try
                {
                    await _webSocket.SendAsync(new ArraySegment<byte>(data, 0, data.Length), WebSocketMessageType.Text, true, CancellationToken.None).ConfigureAwait(false);
                }
                finally
                {
                    _sendLock.Release();
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("websocket 发送信息失败：" + message + Environment.NewLine + ex.ToString());
                try
                {
                    await _webSocket.CloseAsync(WebSocketCloseStatus.NormalClosure, "Closing", CancellationToken.None);
                }
                catch (Exception eex)
                {
                    Logger.Warn("websocket 关闭连接失败：" + eex.ToString());
                }
                // OnDisconnected removes the client through TryRemove, so CloseSocket fires at
                // most once even if the receive loop also reports this socket.
                _running = false;
                _wsHandle.OnDisconnected(_webSocket);
                _webSocket?.Abort();
            }
           
        }
    }
}
