using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.Gateway
{
    /// <summary>
    /// Where the gateway's HTTP API (WebApiServer) listens; by default on the listener's WebAPI port.
    /// </summary>
    public class WebApiConfig
    {
        public bool IsEnable { get; set; } = true;

        public string Ip { get; set; } = "127.0.0.1";

        public int Port { get; set; } = DefaultPortInfos.ListenerServiceWebApi;
    }
}
