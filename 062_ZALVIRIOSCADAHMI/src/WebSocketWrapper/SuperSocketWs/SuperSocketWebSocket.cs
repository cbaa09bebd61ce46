/*
 * Adapts a SuperSocket WebSocketSession to the HMIWebSocket abstraction, reporting the session's
 * connection state and sending text with a per-connection failure limit.
 */
using ZALVIRIO.SCADA.HMI;
using SuperSocket.WebSocket;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.HMI.WebSocketWrapper;

namespace ZALVIRIO.SCADA.HMI.WebSocketWrapper.SuperSocketWs
{
    /// <summary>
    /// Websocket接口实现类
    /// </summary>
    public class SuperSocketWebSocket : HMIWebSocket
    {
        private readonly WebSocketSession _session;
        /// <summary>
        /// Counts failed sends for this session; nothing here resets it.
        /// </summary>
        private int faultCount = 0;

        public SuperSocketWebSocket(WebSocketSession session)
        {
            _session = session;
        }

        public override bool Connected => _session.Connected;

        public override void Send(string message)
        {
            try
            {
                // After more than 100 failures, sends are dropped silently. The 101st failure
                // throws once to the caller, and later calls just return. A disconnected session
                // counts as a failure through the throw into the catch.
                if (faultCount > 100)
                    return;

                if (_session.Connected)
                {
                    _session.Send(message);
                }
                else
                {
                    throw new System.Exception("websocket连接断开，消息发送失败");
                }
            }
            catch (System.Exception ex)
            {
                Logger.Warn($"websocket发送失败，原因：{ex.Message}");
                Logger.ErrorException(ex);

                faultCount++;
                if (faultCount > 100)
                    throw new System.Exception("websocket发送失败次数达到100，停止发送信息");
            }
        }
    }
}
