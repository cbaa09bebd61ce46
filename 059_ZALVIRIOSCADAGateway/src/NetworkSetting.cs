using ZALVIRIO.SCADA.Helper;

namespace ZALVIRIO.SCADA.Gateway
{
    /// <summary>
    /// Changes the box's IP settings through the OS command of the system.
    /// </summary>
    public static class NetworkSetting
    {
        public static bool SetIPAddress(string ip, string editIp, string submask, string gateway, string[] dns, bool dnsAuto, bool dchpAuto, string mac)
        {
            return ScadaEnvironment.OSCommand.SetIPAddress(ip, editIp, submask, gateway, dns, dnsAuto, dchpAuto, mac);
        }

        public static bool EnableDHCP(string name, string identifyIp, bool dnsAuto, string[] dnsArray)
        {
            return ScadaEnvironment.OSCommand.EnableDHCP(name, identifyIp, dnsAuto, dnsArray);
        }
    }
}
