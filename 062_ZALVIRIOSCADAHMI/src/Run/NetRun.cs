/*
 * Starts and stops the client-facing HMI hosting. This is an OWIN web app serving the web
 * directory on HTTP port 7675 and, unless the config disables HMI, a SuperSocket WebSocket server
 * fed by the shared WsWrapperManager. Stop releases only what Start created and is null-checked
 * for both parts.
 */
using Microsoft.Owin.Hosting;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.HMI.WebSocketWrapper.SuperSocketWs;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.HMI.Interfaces;
using ZALVIRIO.SCADA.HMI.WebSocketWrapper;
using System;

namespace ZALVIRIO.SCADA.HMI.Run
{
    public class NetRun : IHMIService
    {
        private readonly IProject _project;
        private IDisposable _webApp;
        private readonly WsWrapperManager _wsWrapperManager;
        private SuperSocketWsServer _hmiWsServer;
        private readonly HMIConfig _config;

        public NetRun(IProject project, HMIConfig config, WsWrapperManager wsWrapperManager)
        {
            _project = project;
            _config = config;
            _wsWrapperManager = wsWrapperManager;
        }

        public void Start()
        {
            StartOptions startOptions = new StartOptions();

            var ip = string.IsNullOrEmpty(_config.IP) ? "+" : _config.IP;
            startOptions.Urls.Add(string.Format("http://{0}:{1}/", ip, 7675));

            _webApp = WebApp.Start(startOptions, appBuilder =>
            {
                new Startup(_config).Configuration(appBuilder);
            });

            //启动SuperSocketWebsocketServer
            if (!_config.DisableHmi)
            {
                _hmiWsServer = new SuperSocketWsServer(_wsWrapperManager);
                _hmiWsServer.Start();
            }
            else
            {
                Logger.Info("#HMI disable");
            }
        }

        public void Stop()
        {
            // Cleared after disposing, so a second Stop does nothing to the web app.
            _webApp?.Dispose();
            _webApp = null;

            //停止SuperSocketWebsocketServer
            _hmiWsServer?.Stop();
        }
    }
}
