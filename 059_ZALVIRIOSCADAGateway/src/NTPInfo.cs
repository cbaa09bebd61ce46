using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Helper.OS;

namespace ZALVIRIO.SCADA.Gateway
{
    /// <summary>
    /// The time synchronisation of the box: NTP server mode, or client of NTPServerIP. GetNTP reads
    /// the system's setting, SetNTP writes it (both through the OS command of the system).
    /// </summary>
    public class NTPInfo
    {
        public bool EnableNTPServer { get; set; }

        public bool EnableNTPClient { get; set; }

        public string NTPServerIP { get; set; }

        public void GetNTP()
        {
            var context = new OSCommand.NTPContext();
            ScadaEnvironment.OSCommand.GetNTP(context);
            EnableNTPServer = context.EnableNTPServer;
            EnableNTPClient = context.EnableNTPClient;
            NTPServerIP = context.NTPServerIP;
        }

        public void SetNTP()
        {
            ScadaEnvironment.OSCommand.SetNTP(new OSCommand.NTPContext
            {
                EnableNTPServer = EnableNTPServer,
                EnableNTPClient = EnableNTPClient,
                NTPServerIP = NTPServerIP
            });
        }
    }
}
