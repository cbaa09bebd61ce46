namespace ZALVIRIO.SCADA.SuperSocket
{
    public class SocketClientConfig
    {
        public string Ip { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// True: after the link drops, the client connects again by itself (once a second) until
        /// it succeeds or DisConnect is called.
        /// </summary>
        public bool IsLongConnection { get; set; }
    }
}
