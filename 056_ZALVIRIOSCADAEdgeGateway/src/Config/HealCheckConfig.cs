namespace ZALVIRIO.SCADA.EdgeGateway.Config
{
    /// <summary>
    /// Heartbeat to the service nodes: every Interval ms; after more than HeartbeatTimeoutCount
    /// failures in a row the edge registers again when IsReConnect is set.
    /// </summary>
    public class HealCheckConfig : BaseConfig
    {
        public int Interval { get; set; } = 10000;

        public int HeartbeatTimeoutCount { get; set; } = 3;

        public bool IsReConnect { get; set; } = true;
    }
}
