/*
 * OWIN pipeline for the standalone server. Components run in registration order, so the error page
 * wraps everything after it and URL rewriting sees requests before CORS and the file server.
 * Static files are served last, from RootDir under the configured RequestPath.
 * CustomContentTypeProvider extends the standard extension map with .json and .meta as
 * application/json.
 */
using Microsoft.Owin;
using Microsoft.Owin.Cors;
using Microsoft.Owin.FileSystems;
using Microsoft.Owin.StaticFiles;
using Microsoft.Owin.StaticFiles.ContentTypes;
using Owin;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.HMI.Common;
using ZALVIRIO.SCADA.HMI.RewriteUrl;
using System;
using System.IO;

namespace ZALVIRIO.SCADA.HMI.Run
{

    /// <summary>
    /// Server用Owin启动类
    /// </summary>
    public class StartupServer
    {
        private readonly HMIServerConfig _config;

        public StartupServer(HMIServerConfig config)
        {
            _config = config;
        }

        public void Configuration(IAppBuilder app)
        {
            // RootDir is taken relative to the process working directory.
            var webDir = Path.Combine(Environment.CurrentDirectory, _config.RootDir);

            app.UseErrorPage();

            app.UrlRewriter("^/(.*) /MY [E]", _config);

            //api跨域
            app.UseCors(CorsOptions.AllowAll);

            if (Directory.Exists(webDir))
            {
                var fileServerOptions = new FileServerOptions()
                {
                    EnableDefaultFiles = true,
                    RequestPath = new PathString(_config.RequestPath),
                    FileSystem = new PhysicalFileSystem(webDir)
                };
                // Inserted at index 0 so the configured default file is tried before the built-in
                // default document names.
                fileServerOptions.DefaultFilesOptions.DefaultFileNames.Insert(0, _config.DefaultFileName);

                app.UseFileServer(fileServerOptions);
            }
            else
            {
                Logger.Warn($"HMI目录不存在 {webDir}");
            }
        }
    }

    public class CustomContentTypeProvider : FileExtensionContentTypeProvider
    {
        public CustomContentTypeProvider()
        {
            Mappings.Add(".json", "application/json");
            Mappings.Add(".meta", "application/json");
        }
    }
}
