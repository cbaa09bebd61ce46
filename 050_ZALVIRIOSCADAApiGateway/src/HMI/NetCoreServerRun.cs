namespace ZALVIRIO.SCADA.ApiGateway.HMI
{
    using Microsoft.AspNetCore;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.Extensions.DependencyInjection;
    using ZALVIRIO.SCADA.ApiGateway.Config;

    /// <summary>
    /// 静态文件Web服务.
    /// </summary>
    public class NetCoreServerRun
    {
        /// <summary>
        /// 文件服务WebHost.
        /// </summary>
        private IWebHost _fileServerWebHost;

        /// <summary>
        /// HMI配置.
        /// </summary>
        private HMIServerConfig _hmiConfig;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetCoreServerRun"/> class.
        /// </summary>
        /// <param name="hmiConfig">HMIServerConfig.</param>
        public NetCoreServerRun(HMIServerConfig hmiConfig)
        {
            // Stored until the host is built, then registered as a singleton so StartupServerCore
            // and the rewrite middleware can take it by constructor.
            _hmiConfig = hmiConfig;
        }

        /// <summary>
        /// 启动文件服务.
        /// </summary>
        public void Start()
        {
            // Start returns without waiting for the host, which keeps serving in the background
            // until Stop.
            _fileServerWebHost = CreateWebHostBuilderFileServer().Build();
            _fileServerWebHost.RunAsync();
        }

        /// <summary>
        /// 关闭文件服务.
        /// </summary>
        public void Stop()
        {
            // Start must have run first, since the host is only assigned there; the stop is not
            // awaited.
            _fileServerWebHost.StopAsync();
        }

        /// <summary>
        /// 创建文件服务WebHost.
        /// </summary>
        /// <returns>the builder.</returns>
        public IWebHostBuilder CreateWebHostBuilderFileServer()
        {
            // The + host binds every interface on the configured port.
            return WebHost.CreateDefaultBuilder()
                .UseUrls(new[] { $"http://+:{_hmiConfig.Port}/" })
                .UseStartup<StartupServerCore>()
                .ConfigureServices(services => services.AddSingleton(typeof(HMIServerConfig), _hmiConfig));
        }
    }
}
