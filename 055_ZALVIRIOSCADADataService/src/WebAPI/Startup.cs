/*
 * Configures the ASP.NET Core host that serves the RPC web API and its Swagger pages.
 * ConfigureServices registers CORS, MVC with Newtonsoft JSON, and the Swagger generator with the
 * document filter that lists the RPC methods. Configure then builds the pipeline in order: CORS,
 * conventional routes to the webapi controller, Swagger JSON and UI, and finally a catch-all text
 * reply.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OpenApi.Models;
using Newtonsoft.Json.Serialization;
using ZALVIRIO.SCADA.DataService.WebAPI;
using System;
namespace ZALVIRIO.SCADA.DataService.WebAPI
{
    public class Startup
    {

        public void ConfigureServices(IServiceCollection services)
        {
            services.AddCors();
            services.AddMvc(option =>
            {
                // Endpoint routing is turned off because Configure uses UseMvc with MapRoute,
                // which requires it off.
                option.EnableEndpointRouting = false;
            }).AddNewtonsoftJson(options =>
            {
                // DefaultContractResolver and a null naming policy keep property names exactly as
                // declared, without camel-casing, for both serializers.
                options.SerializerSettings.ContractResolver = new DefaultContractResolver();
            }).AddJsonOptions(options =>
            {
                options.JsonSerializerOptions.PropertyNamingPolicy = null;
            });
            try
            {
                services.AddSwaggerGen(
                    c =>
                    {
                        #region
                        // The document name "V1.0" must match the segment in the swagger.json
                        // endpoint registered in Configure.
                        c.SwaggerDoc("V1.0", new OpenApiInfo { Title = "MELLARIA.API", Version = "V1.0", Description = $"ASP.NET CORE MELLARIA.API", Contact = new OpenApiContact { Name = "MELLARIA", Email = "" } });
                        // Adds the RPC method paths, which are not discovered from controllers.
                        c.DocumentFilter<MELLARIACoreDocumentFilter>();
                        #endregion

                    });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
        public void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            app.UseCors(x => x.AllowAnyMethod().AllowAnyHeader().SetIsOriginAllowed(origin => true).AllowCredentials());
            app.UseMvc(s =>
            {
                // A four-segment path such as "dataService/webapi/Tag/GetValue" goes to the webapi
                // controller's UriRpcInvoke. The module and action segments are passed as route
                // values.
                s.MapRoute(
                                name: "rpcParse",
                                template: "dataService/webapi/{module}/{moduleAction}",
                                defaults: new { controller = "webapi", Action = "UriRpcInvoke" });
                // Adding a fifth "Dynamic" segment selects DynamicRPCInvoke instead. The extra
                // segment keeps the two templates from matching the same URL.
                s.MapRoute(
                                name: "Dynamic",
                                template: $"dataService/webapi/{{module}}/{{moduleAction}}/Dynamic",
                                defaults: new { controller = "webapi", Action = "DynamicRPCInvoke" });
                s.MapRoute("default", "DataService/{controller}/{Action}");
                s.MapGet("/swagger/ui/index", async context =>
                {
                    // Redirects the older Swagger UI address to the page served by UseSwaggerUI.
                    context.Response.Redirect("/swagger/index.html");
                });
            });
            try
            {
                // Enable middleware to serve generated Swagger as a JSON endpoint.
                app.UseSwagger();
                // Enable middleware to serve swagger-ui (HTML, JS, CSS etc.), specifying the Swagger JSON endpoint.
                app.UseSwaggerUI(c =>
                {
                    c.SwaggerEndpoint($"/swagger/V1.0/swagger.json", "Test.API");
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            // Terminal handler: any request not handled by MVC or Swagger above gets this
            // plain-text reply. It must therefore stay last.
            app.Run(context => context.Response.WriteAsync("MELLARIA Webapi started"));
        }
    }
}
