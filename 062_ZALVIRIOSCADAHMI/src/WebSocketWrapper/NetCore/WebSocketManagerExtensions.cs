/*
 * Branches the pipeline at a path and runs WebSocketManagerMiddleware there.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZALVIRIO.SCADA.HMI.WebSocketWrapper.NetCore
{
    public static class WebSocketManagerExtensions
    {
        public static IApplicationBuilder MapWebSocketManager(this IApplicationBuilder app,
                                                               PathString path,
                                                               WebSocketHandler handler)
        {
            // The handler is passed as an explicit constructor argument, so the middleware gets
            // this instance rather than one resolved from services.
            return app.Map(path, (_app) => _app.UseMiddleware<WebSocketManagerMiddleware>(handler));
        }
    }
}
