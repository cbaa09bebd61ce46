namespace ZALVIRIO.SCADA.EdgeGateway.Config
{
    /// <summary>
    /// Address and switch shared by the edge's settings (as 050's Config.BaseConfig on the node).
    /// </summary>
    public class BaseConfig
    {
        public bool Enable { get; set; } = true;

        public int Port { get; set; }

        public string Ip { get; set; }
    }
}
