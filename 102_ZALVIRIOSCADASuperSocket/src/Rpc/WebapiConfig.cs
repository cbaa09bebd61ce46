namespace ZALVIRIO.SCADA.SuperSocket.Rpc
{
    /// <summary>
    /// Where a WebAPI listens.
    /// </summary>
    public class WebapiConfig
    {
        public string IP { get; set; }

        public int Port { get; set; }

        public WebapiConfig(string ip, int port)
        {
            IP = ip;
            Port = port;
        }
    }
}
