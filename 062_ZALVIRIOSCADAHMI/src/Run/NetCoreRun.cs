/*
 * Starts and stops the HMI's Kestrel hosts. NetCoreRun builds up to two independent web hosts from
 * HMIConfig: a static file host on UIPort when EnableSMDCUI is set, and a websocket host on
 * WebSocketPort. Each host has its own startup class and receives one singleton through
 * ConfigureServices. NetCoreServerRun builds a single file host on Port from HMIServerConfig.
 * Start launches the hosts without awaiting them, so it returns while they keep running, and Stop
 * requests shutdown without waiting for it to finish.
 */
using ZALVIRIO.SCADA.HMI.Interfaces;
using ZALVIRIO.SCADA.HMI.WebSocketWrapper;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.HMI.Run
{
    public class NetCoreRun : IHMIService
    {
        IWebHost _fileServerWebHost;
        IWebHost _wsWebHost;
        WsWrapperManager _wsWrapperManager;
        HMIConfig _hmiConfig;
        public NetCoreRun(WsWrapperManager wsWrapperManager, HMIConfig hmiConfig)
        {
            _wsWrapperManager = wsWrapperManager;
            _hmiConfig = hmiConfig;
        }
        public void Start()
        {
            if (_hmiConfig.EnableSMDCUI)
            {
               
                _fileServerWebHost = CreateWebHostBuilderFileServer().Build();
                // RunAsync is not awaited, so the host keeps serving in the background after Start
                // returns.
                _fileServerWebHost.RunAsync();
            }

            // The tag websocket runs unless DisableHmi is set.
            if (!_hmiConfig.DisableHmi)
            {
                _wsWebHost = CreateWebHostBuilderWebSocket().Build();
                _wsWebHost.RunAsync();
            }
            else
            {
                Logger.Info("#HMI disable");
            }
        }

        private string Host => string.IsNullOrEmpty(_hmiConfig.IP) ? "+" : _hmiConfig.IP;
        public void Stop()
        {
            // Null-conditional because Start may have skipped either host. StopAsync is not
            // awaited.
            _fileServerWebHost?.StopAsync();
            _wsWebHost?.StopAsync();
        }

        public IWebHostBuilder CreateWebHostBuilderFileServer()
        {
            return WebHost.CreateDefaultBuilder()
                .UseStartup<StartupCore>()
                .UseUrls($"http://{Host}:{_hmiConfig.UIPort}/")
                .ConfigureServices(services =>
                {
                    // Makes this HMIConfig instance available for StartupCore's constructor to
                    // receive.
                    services.AddSingleton(typeof(HMIConfig), _hmiConfig);
                });
        }


        public IWebHostBuilder CreateWebHostBuilderWebSocket()
        {
            return WebHost.CreateDefaultBuilder()
               .UseStartup<StartupCore_WebSocket>()
               .UseUrls($"http://{Host}:{_hmiConfig.WebSocketPort}/")
               .ConfigureServices(services =>
               {
                   // The service is keyed by the manager's runtime type, as returned by GetType,
                   // and is backed by this exact instance.
                   services.AddSingleton(_wsWrapperManager.GetType(), _wsWrapperManager);
               });
        }
    }
    public class NetCoreServerRun : IHMIService
    {
        IWebHost _fileServerWebHost;
        HMIServerConfig _hmiConfig;
        public NetCoreServerRun( HMIServerConfig hmiConfig)
        {
            _hmiConfig = hmiConfig;
        }
        public void Start()
        {
           
            _fileServerWebHost = CreateWebHostBuilderFileServer().Build();
            // A failed start (e.g. the port is in use) has faulted the task when RunAsync returns;
            // Wait(0) throws it to HMIServer.Start, which logs it.
            _fileServerWebHost.RunAsync().Wait(0);

        }
        /// <summary>
        /// Assumes Start has already created the host.
        /// </summary>
        public void Stop()
        {
            _fileServerWebHost.StopAsync();
        }

        public IWebHostBuilder CreateWebHostBuilderFileServer()
        {
            return WebHost.CreateDefaultBuilder()
                .UseStartup<StartupServerCore>()
                .UseUrls($"http://+:{_hmiConfig.Port}/")
                .ConfigureServices(services =>
                {

                    services.AddSingleton(typeof(HMIServerConfig), _hmiConfig);
                });
        }
    }
}
