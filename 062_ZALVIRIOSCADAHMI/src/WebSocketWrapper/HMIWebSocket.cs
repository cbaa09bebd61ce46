/*
 * Transport for one client connection; WsWrapper sets ID to its subscription id.
 */
namespace ZALVIRIO.SCADA.HMI.WebSocketWrapper
{
    public abstract class HMIWebSocket
    {
        public long ID { get; set; }

        public abstract bool Connected { get; }
        public abstract void Send(string message);
    }
}
