/*
 * ASP.NET Core startup for the gateway's API host. It registers a CORS policy named "any" and MVC
 * with conventional routes that send apigateway URLs to ApiGatewayController actions. A terminal
 * handler answers every request that no route matches with a fixed text.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Service.Webapi
{



    using global::ZALVIRIO.SCADA.Common.Log;

    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Cors.Infrastructure;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.AspNetCore.Http;


    using Microsoft.AspNetCore.Mvc;
    using Microsoft.Extensions.DependencyInjection;
    using Newtonsoft.Json.Serialization;
    using System;

    public class Startup
    {
        public void ConfigureServices(IServiceCollection services)
        {
            services.AddCors(options => options.AddPolicy("any", build =>
             {
                 // Echoing every origin through SetIsOriginAllowed lets any origin through even
                 // with AllowCredentials, a combination that AllowAnyOrigin does not accept.
                 build.AllowAnyHeader().AllowAnyMethod().SetIsOriginAllowed((_) => true).AllowCredentials();
             }));
            // Endpoint routing is turned off so that the UseMvc route table below applies.
            // DefaultContractResolver keeps property names as declared rather than camel-casing
            // them, and XML formatters are added alongside JSON.
            services.AddMvc(options => options.EnableEndpointRouting = false).AddXmlSerializerFormatters().AddNewtonsoftJson(options =>
                    options.SerializerSettings.ContractResolver = new DefaultContractResolver());
        }

        public void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            // Added before UseMvc so that the CORS headers are applied to the API responses.
            app.UseCors("any");
           
            // Routes are tried in order and the first match wins. For example,
            // "apigateway/HealCheckService/HeartBeatCheck" goes to Invoke and
            // "apigateway/invoke/deviceid/m/a" goes to DeviceRouterInvoke.
            // "apigateway/invoke/edge1/m/a" goes to RouterInvoke and "apigateway/invoke/edge1/a"
            // goes to Router. DeviceRouterInvoke is registered before the same-length routerRule,
            // so the literal deviceid is matched first.
            app.UseMvc(s =>
               { 
                   //json rpc
                   s.MapRoute(
                       "rpcParse",
                       "apigateway/{service}/{moduleAction}",
                       new { Controller = "ApiGateway", Action = "Invoke" });
                // 根据设备ID智能路由
                s.MapRoute(
                       "deviceRouter",
                       "apigateway/invoke/deviceid/{module}/{moduleAction}",
                       new { Controller = "ApiGateway", Action = "DeviceRouterInvoke" });

                //自定义路由规则
                s.MapRoute(
                       "routerRule",
                       "apigateway/invoke/{edgename}/{module}/{moduleAction}",
                       new { Controller = "ApiGateway", Action = "RouterInvoke" });

                //默认api路由(如水文数据)
                s.MapRoute(
                         "routerdefault",
                         "apigateway/invoke/{edgename}/{moduleAction}",
                         new { Controller = "ApiGateway", Action = "Router" });
                //mvc
                s.MapRoute(
                      "default",
                      "{controller}/{Action}");
               });
            // Reached only when MVC matches no route; it answers with status 200 and this text.
            app.Run(context =>
            {
                return context.Response.WriteAsync("ApiGateway Service started");
            });

            // Printed once, when Configure builds the pipeline.
            Console.WriteLine("路由初始化完成!");
        }
    }
}
