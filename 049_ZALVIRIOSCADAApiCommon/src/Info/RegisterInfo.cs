/*
 * Carries the IP, server id and port that a server registers with.
 */
namespace ZALVIRIO.SCADA.ApiCommon.Info
{
    public class RegisterInfo
    {
        public string Ip { get; set; }

        public string ServerId { get; set; }

        public int Port { get; set; }
    }
}
