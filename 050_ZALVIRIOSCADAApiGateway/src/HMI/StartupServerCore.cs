/*
 * Startup class for the HMI web host. It runs the URL rewrite middleware first. Then, if the HMI
 * root directory exists beside the entry assembly, it serves that directory's files under the
 * configured request path. HMIServerConfig arrives through constructor injection, from the
 * singleton that NetCoreServerRun registers.
 */
namespace ZALVIRIO.SCADA.ApiGateway.HMI
{
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Hosting;


    using Microsoft.Extensions.FileProviders;
    using ZALVIRIO.SCADA.ApiGateway.Config;
    using ZALVIRIO.SCADA.Common.Log;
    using System.IO;
    using System.Reflection;
    using IFileProvider = Microsoft.Extensions.FileProviders.IFileProvider;

    /// <summary>
    /// 静态文件Web服务启动.
    /// </summary>
    public class StartupServerCore
    {
        private readonly HMIServerConfig _hmiConfig;

        /// <summary>
        /// Initializes a new instance of the <see cref="StartupServerCore"/> class.
        /// </summary>
        /// <param name="hmiConfig">HMI配置.</param>
        public StartupServerCore(HMIServerConfig hmiConfig)
        {
            _hmiConfig = hmiConfig;
        }

        /// <summary>
        /// 启动配置.
        /// </summary>
        /// <param name="app">
        /// </param>
        public void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
            // The root directory is resolved against the entry assembly's folder.
            // RequestUrlRewirteMiddleware uses the same base when it tests whether a file exists,
            // so both agree on which files are present.
            string path = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), _hmiConfig.RootDir);

            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            // Registered before UseFileServer, so a path that has been rewritten reaches the
            // default-file and static-file handlers.
            app.UseRequestUrlRewirte();

            if (Directory.Exists(path))
            {
                //启动默认文件显示功能
                var opt = new FileServerOptions() { EnableDefaultFiles = true };

                //应用程序的基本Url  default "/"
                opt.RequestPath = _hmiConfig.RequestPath;

                //配置的默认文件名优先
                opt.DefaultFilesOptions.DefaultFileNames.Insert(0, _hmiConfig.DefaultFileName);

                IFileProvider provider = new PhysicalFileProvider(path);
                opt.FileProvider = provider;

                //启动静态文件服务
                app.UseFileServer(opt);
            }
            else
            {
                // When the directory is missing, only a warning is logged and no static files are
                // served.
                Logger.Warn($"HMI目录不存在 {path}");
            }
        }
    }
}
