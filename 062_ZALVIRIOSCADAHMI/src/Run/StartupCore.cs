/*
 * Serves the HMI web directory as static files at the site root, with default documents enabled
 * and content types taken from CustomContentTypeProvider.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.HMI.Common;
using System.IO;

namespace ZALVIRIO.SCADA.HMI.Run
{
    public class StartupCore
    {

        HMIConfig _hmiConfig;

        public StartupCore(HMIConfig hmiConfig)
        {
            _hmiConfig = hmiConfig;
        }

        public void Configure(IApplicationBuilder app)
        {
            var dir = Common.Helper.GetWebDir();
            // Checked once, when the pipeline is built. If the directory is missing, no middleware
            // is added and every request falls through to the default 404 until the host restarts.
            if (Directory.Exists(dir))
            {
                FileServerOptions fileServerOptions = new FileServerOptions();
                fileServerOptions.EnableDefaultFiles = true;
                fileServerOptions.FileProvider = new PhysicalFileProvider(dir);
                fileServerOptions.StaticFileOptions.ContentTypeProvider = new CustomContentTypeProvider();
                app.UseFileServer(fileServerOptions);
            }
            else
            {
                Logger.Warn($"Web目录不存在 {dir}");
            }
        }
    }
}
