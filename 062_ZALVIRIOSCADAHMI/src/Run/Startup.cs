/*
 * OWIN configuration for the HMI web app: it serves static files from the web directory at the
 * site root, with default documents enabled and .json and .meta returned as JSON. When the
 * directory is missing it only logs a warning, so the app starts but serves no files.
 */
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.HMI.Common;
using Microsoft.Owin;
using Microsoft.Owin.FileSystems;
using Microsoft.Owin.StaticFiles;
using Microsoft.Owin.StaticFiles.ContentTypes;
using Owin;
using System.IO;

namespace ZALVIRIO.SCADA.HMI.Run
{

    public class Startup
    {
        private readonly HMIConfig _config;

        public Startup(HMIConfig config)
        {
            _config = config;
        }

        public void Configuration(IAppBuilder app)
        {
            var webDir = Helper.GetWebDir();
            if (Directory.Exists(webDir))
            {
                var fileServerOptions = new FileServerOptions()
                {
                    EnableDefaultFiles = true,
                    RequestPath = PathString.Empty,
                    FileSystem = new PhysicalFileSystem(webDir)
                };

                // Maps .json and .meta to application/json through the provider declared in
                // StartupServer.cs.
                fileServerOptions.StaticFileOptions.ContentTypeProvider = new CustomContentTypeProvider();
                app.UseFileServer(fileServerOptions);
            }
            else
            {
                Logger.Warn($"Web目录不存在 {webDir}");
            }
        }
    }
}
