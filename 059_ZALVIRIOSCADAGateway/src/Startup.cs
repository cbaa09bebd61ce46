using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Serialization;

namespace ZALVIRIO.SCADA.Gateway
{
    /// <summary>
    /// The HTTP API of WebApiServer: the attribute-routed controllers of this assembly
    /// (GatewayService/...), JSON through Newtonsoft with the properties' own names.
    /// </summary>
    public class Startup
    {
        public void ConfigureServices(IServiceCollection services)
        {
            services.AddCors();
            services.AddControllers()
                .AddApplicationPart(typeof(Startup).Assembly)
                .AddNewtonsoftJson(options => options.SerializerSettings.ContractResolver = new DefaultContractResolver());
        }

        public void Configure(IApplicationBuilder app)
        {
            app.UseCors(x => x.AllowAnyMethod().AllowAnyHeader().SetIsOriginAllowed(origin => true).AllowCredentials());
            app.UseRouting();
            app.UseEndpoints(endpoints => endpoints.MapControllers());
            app.Run(context => context.Response.WriteAsync("GatewayService Webapi started"));
        }
    }
}
