using System.Reflection;
using ZALVIRIO.SCADA.Helper;

namespace ZALVIRIO.SCADA.Gateway
{
    /// <summary>
    /// What the gateway reports of itself when the runner does not answer (GetGatewayInfo): its
    /// version, the machine code (SN) and the operating system.
    /// </summary>
    public class GatewayInfo
    {
        public string Version { get; set; } = typeof(GatewayInfo).Assembly.GetName().Version?.ToString();

        public string SN { get; set; } = ScadaEnvironment.OSCommand.GetUniqueMachineCode();

        public string OSVersion { get; set; } = ScadaEnvironment.OSCommand.GetOSDescription();
    }
}
