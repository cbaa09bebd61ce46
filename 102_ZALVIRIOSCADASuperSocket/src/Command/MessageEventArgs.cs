using ZALVIRIO.SCADA.SuperSocket.Message;
using ZALVIRIO.SCADA.SuperSocket.Server;

namespace ZALVIRIO.SCADA.SuperSocket.Command
{
    /// <summary>
    /// The args SocketServer and SocketClient raise MessageRecevied with, so a handler may cast
    /// its MessageArgs to this type.
    /// </summary>
    public class MessageEventArgs : MessageArgs
    {
        public MessageEventArgs(MyAppSession appSession, MessageRequestInfo appMessage)
        {
            AppSession = appSession;
            AppMessage = appMessage;
        }
    }
}
