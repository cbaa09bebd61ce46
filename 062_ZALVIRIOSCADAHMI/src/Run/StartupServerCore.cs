/*
 * Configures the server-mode file host in this order: a CORS policy that accepts any origin, then
 * the URL rewrite middleware, then a file server mounted at RequestPath over RootDir. The order
 * matters because the rewrite must change the path before the file server looks it up.
 */
using ZALVIRIO.SCADA.HMI.Common;
using ZALVIRIO.SCADA.HMI.Middleware;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using ZALVIRIO.SCADA.Common.Log;
using Microsoft.Extensions.FileProviders;
using System.IO;

namespace ZALVIRIO.SCADA.HMI.Run
{
    public class StartupServerCore
    {
        HMIServerConfig _hmiConfig;
        public StartupServerCore(HMIServerConfig hmiConfig)
        {
            _hmiConfig = hmiConfig;
        }
        public void ConfigureServices(IServiceCollection services)
        {
            services.AddCors(options =>
          options.AddPolicy("any", build => { build.AllowAnyHeader().AllowAnyMethod().SetIsOriginAllowed(_ => true).AllowCredentials(); }));
        }

        public void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
            // Resolved against the current directory, the same base the rewrite middleware uses
            // when it tests for files.
            var rootPath = Path.Combine(Directory.GetCurrentDirectory(), _hmiConfig.RootDir);
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            app.UseCors("any");
            app.UseRequestUrlRewirte();
           
            if (Directory.Exists(rootPath))
            {
                FileServerOptions fileServerOptions = new FileServerOptions();
                fileServerOptions.EnableDefaultFiles = true;
                fileServerOptions.RequestPath = _hmiConfig.RequestPath;
                fileServerOptions.FileProvider = new PhysicalFileProvider(rootPath);
                // Inserted at index 0 so the configured file is tried before the built-in default
                // names such as index.html.
                fileServerOptions.DefaultFilesOptions.DefaultFileNames.Insert(0, _hmiConfig.DefaultFileName);
                app.UseFileServer(fileServerOptions);
            }
            else
            {
                Logger.Warn($"HMI目录不存在 {rootPath}");
            }
        }
    }
}
