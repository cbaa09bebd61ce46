/*
 * Hosts the standalone HMI web server. Start launches an OWIN app on the configured port for every
 * host name and wires it through StartupServer. Stop disposes it and tolerates repeated calls.
 */
using Microsoft.Owin.Hosting;
using ZALVIRIO.SCADA.HMI.Interfaces;
using System;

namespace ZALVIRIO.SCADA.HMI.Run
{
    public class NetServerRun : IHMIService
    {
        private IDisposable _webApp;
        private readonly HMIServerConfig _config;

        public NetServerRun(HMIServerConfig config)
        {
            _config = config;
        }

        public void Start()
        {
            StartOptions startOptions = new StartOptions();

            // Always "+", so unlike NetRun no IP from the config restricts the binding.
            var ip = "+";
            startOptions.Urls.Add(string.Format("http://{0}:{1}/", ip, _config.Port));

            _webApp = WebApp.Start(startOptions, appBuilder =>
            {
                new StartupServer(_config).Configuration(appBuilder);
            });
        }

        public void Stop()
        {
            _webApp?.Dispose();
            _webApp = null;
        }
    }
}
