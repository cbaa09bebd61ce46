/*
 * Accepts websocket upgrade requests and holds each connection open by awaiting a receive loop for
 * the socket's whole lifetime. Invoke registers the socket with WebSocketHandler. Receive then
 * rebuilds each message from its fragments, decodes it as UTF-8 and passes it to a callback. The
 * callback forwards text messages and treats a Close frame as a disconnect. When the socket leaves
 * the Open state, the loop ends and reports the disconnect again, which the handler ignores if the
 * client was already removed.
 */
using ZALVIRIO.SCADA.Common.Log;
using Microsoft.AspNetCore.Http;
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.HMI.WebSocketWrapper.NetCore
{
    public class WebSocketManagerMiddleware
    {
        private readonly RequestDelegate _next;
        private WebSocketHandler _webSocketHandler { get; set; }

        public WebSocketManagerMiddleware(RequestDelegate next, WebSocketHandler webSocketHandler)
        {
            _next = next;
            _webSocketHandler = webSocketHandler;
        }

        public async Task Invoke(HttpContext context)
        {

            if (!context.WebSockets.IsWebSocketRequest)
            {
                // Non-websocket requests go on to the rest of this branch unchanged.
                await _next.Invoke(context);
                return;
            }

            var socket = await context.WebSockets.AcceptWebSocketAsync().ConfigureAwait(false);

            _webSocketHandler.OnConnected(socket);

            // Awaited so the request does not complete while the socket is in use. The lambda
            // contains no await, so it finishes before handleMessage returns. Binary messages
            // match neither branch and are ignored.
            await Receive(socket, async (result, serializedMessage) =>
            {
                if (result.MessageType == WebSocketMessageType.Text)
                {
                    _webSocketHandler.Receive(socket, result, serializedMessage);
                    return;
                }
                else if (result.MessageType == WebSocketMessageType.Close)
                {
                    try
                    {
                        _webSocketHandler.OnDisconnected(socket);
                        
                    }
                    catch(WebSocketException ex)
                    {
                        Logger.Warn("WebSocket close ex:" + ex.ToString());
                    }
                    catch(Exception ex)
                    {
                        Logger.Warn("WebSocket close ex:" + ex.ToString());
                    }
                    return;
                }

            }).ConfigureAwait(false);
        }

        private async Task Receive(WebSocket socket, Action<WebSocketReceiveResult, string> handleMessage)
        {
            // A socket that is closing, closed or aborted ends the loop, and a null socket never
            // enters it.
            while (socket?.State == WebSocketState.Open)
            {
                var buffer = new ArraySegment<byte>(new byte[4 * 1024]);
                string message = null;
                WebSocketReceiveResult result = null;
                try
                {
                    
                    using (var ms = new MemoryStream())
                    {
                        // Each read fills at most the 4 KB buffer, and reads are appended until
                        // EndOfMessage. For example, a 10,000-byte message may arrive as reads of
                        // 4096, 4096 and 1808 bytes.
                        do
                        {
                            result = await socket.ReceiveAsync(buffer, CancellationToken.None).ConfigureAwait(false);
                            ms.Write(buffer.Array, buffer.Offset, result.Count);
                        }
                        while (!result.EndOfMessage);

                        ms.Seek(0, SeekOrigin.Begin);
                        // The message is decoded as a whole, so a multi-byte character split
                        // across two reads still decodes correctly.
                        using (var reader = new StreamReader(ms, Encoding.UTF8))
                        {
                            message = await reader.ReadToEndAsync().ConfigureAwait(false);
                        }

                    }
                    handleMessage(result, message);
                }
                catch (WebSocketException wex)
                {
                    Logger.WarnException(wex);
                    // Aborting moves the socket out of Open, so the loop ends. Other socket errors
                    // are only logged, and the loop keeps reading while the state stays Open.
                    if (wex.WebSocketErrorCode == WebSocketError.ConnectionClosedPrematurely)
                    {
                        socket.Abort();
                    }
                }
                catch (TaskCanceledException)
                {
                }

                result = null;
            }
            _webSocketHandler.OnDisconnected(socket);            
        }
    }
}
