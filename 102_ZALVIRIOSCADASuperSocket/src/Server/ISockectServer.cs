using System;
using ZALVIRIO.SCADA.SuperSocket.Message;

namespace ZALVIRIO.SCADA.SuperSocket.Server
{
    public interface ISockectServer
    {
        event Action<MyAppSession> NewSessionConnected;

        event EventHandler<MessageArgs> MessageRecevied;

        event EventHandler<SocketErrorArgs> Error;

        bool Start();

        void Stop();
    }
}
