/*
 * Configures the websocket host. One WebSocketHandler is built around the injected
 * WsWrapperManager and registered as a singleton. Configure then resolves that handler and
 * attaches the websocket middleware.
 */
using ZALVIRIO.SCADA.HMI.WebSocketWrapper;
using ZALVIRIO.SCADA.HMI.WebSocketWrapper.NetCore;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace ZALVIRIO.SCADA.HMI.Run
{
    public class StartupCore_WebSocket
    {
        WsWrapperManager _wsWrapperManager;
        public StartupCore_WebSocket(WsWrapperManager wsWrapperManager)
        {
            _wsWrapperManager = wsWrapperManager;

        }

        public void ConfigureServices(IServiceCollection services)
        {
            WebSocketHandler wsr = new WebSocketHandler(_wsWrapperManager);
            services.AddSingleton<WebSocketHandler>(wsr);
        }

        public void Configure(IApplicationBuilder app, IHostingEnvironment env, IServiceProvider serviceProvider)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            app.UseWebSockets();
            // An empty path matches every request path, so all traffic enters the mapped branch.
            // The handler passed here is the singleton registered in ConfigureServices.
            app.MapWebSocketManager("", serviceProvider.GetService<WebSocketHandler>());
        }

    }
}
