namespace ZALVIRIO.SCADA.SuperSocket
{
    public class SocketServerConfig
    {
        /// <summary>
        /// Address to listen on; empty means every interface.
        /// </summary>
        public string Ip { get; set; }

        public int ListenPort { get; set; }

        /// <summary>
        /// True: MessageRecevied runs on the session's receive loop, one message after another.
        /// False: each message is handed to the thread pool.
        /// </summary>
        public bool IsSyncInvoke { get; set; }

        /// <summary>
        /// The server sends a heartbeat to every session each HeartBeatInterval and closes a
        /// session that has sent nothing for three intervals. SocketClient answers heartbeats.
        /// </summary>
        public bool IsEnableHeartBeat { get; set; }

        /// <summary>
        /// In milliseconds.
        /// </summary>
        public int HeartBeatInterval { get; set; } = 10000;
    }
}
