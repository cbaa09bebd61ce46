using System;
using ZALVIRIO.SCADA.SuperSocket.Server;

namespace ZALVIRIO.SCADA.SuperSocket.Message
{
    /// <summary>
    /// A received message. On the server AppSession is the sender's session (reply through it);
    /// on a client it is null.
    /// </summary>
    public class MessageArgs : EventArgs
    {
        public MyAppSession AppSession { get; set; }

        public MessageRequestInfo AppMessage { get; set; }

        /// <summary>
        /// The same message as AppMessage.
        /// </summary>
        public MessageRequestInfo SocketMessage
        {
            get { return AppMessage; }
        }
    }
}
