/*
 * Holds the gateway's health-check and registration settings. Clone copies those settings from
 * this instance onto the argument, so the argument is the target, and both instances need a
 * non-null HealCheckConfig and RegisterConfig. The ServerInfos array is assigned by reference, so
 * afterwards both configs share the same array.
 */
using ZALVIRIO.SCADA.EdgeGateway.Config;

namespace ZALVIRIO.SCADA.EdgeGateway
{
    public class EdgeConfig
    {
        public HealCheckConfig HealCheckConfig { get; set; }

        public RegisterConfig RegisterConfig { get; set; }

        public void Clone(EdgeConfig config)
        {
            config.HealCheckConfig.HeartbeatTimeoutCount = HealCheckConfig.HeartbeatTimeoutCount;
            config.HealCheckConfig.Interval = HealCheckConfig.Interval;
            config.HealCheckConfig.IsReConnect = HealCheckConfig.IsReConnect;
            config.RegisterConfig.RetryInterval = RegisterConfig.RetryInterval;
            config.RegisterConfig.ServerInfos = RegisterConfig.ServerInfos;
        }
    }
}
