/*
 * Hosts the gateway's ASP.NET Core WebAPI on Kestrel, listening on addresses derived from the
 * configured IP and port. Start builds the host and runs it on a separate thread. When the
 * configured IP is not yet a local address, a scanner thread checks every 3 seconds and rebuilds
 * the host with the extra address once it appears. Stop ends both the scanner loop and the host.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;

namespace ZALVIRIO.SCADA.Gateway
{
    /// <summary>
    /// WebApi服务
    /// </summary>
    public class WebApiServer
    {
        /// <summary>
        /// 连接配置
        /// </summary>
        private WebApiConfig _linkConfig;

        /// <summary>
        /// 服务名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// WebApi连接配置
        /// </summary>
        public WebApiConfig WebApiConfig
        {
            get => _linkConfig;
            set => _linkConfig = value;
        }

        /// <summary>
        /// WebApi连接配置，类似_linkConfig，返回的是_linkConfig
        /// </summary>
        [JsonIgnoreAttribute]
        internal WebApiConfig Config => _linkConfig ??= new WebApiConfig();

        /// <summary>
        /// 构造函数，初始化对象名称
        /// </summary>
        public WebApiServer()
        {
            // The name is fixed at construction and can be overwritten through the public setter.
            Name = "GatewayServiceApiServer";
        }

        /// <summary>
        /// Init
        /// </summary>
        /// <returns></returns>
        public bool Init()
        {
            return true;
        }

        /// <summary>
        /// 启动Thread
        /// </summary>
        protected Thread ThreadServer { get; set; }

        /// <summary>
        /// Replaced on each rebuild, both in Start and in ScanAddress, and set to null by
        /// StopServer after disposal.
        /// </summary>
        private IWebHost _server;
        private bool _isStart;
        /// <summary>
        /// Keeps the ScanAddress loop running. It is cleared after a successful rebuild or by Stop.
        /// </summary>
        private bool _scanIp;

        /// <summary>
        /// 启动webapi服务
        /// </summary>
        /// <returns></returns>
        public bool Start()
        {
            try
            {
                // A disabled configuration returns false before any state changes, and a second
                // call after a successful start returns true without creating another host.
                if (!Config.IsEnable)
                {
                    return false;
                }

                if (_isStart)
                {
                    return true;
                }
                //根据Config.Ip获取监听地址集
                var ips = GetListenedIps(Config.Ip).Select(ip => $"http://{ip}:{Config.Port}");

                // The final listen URLs are printed to the console.
                foreach (var ip in ips)
                {
                    Console.WriteLine(ip);
                }

                //根据监听地址集创建监听服务
                _server = CreateServer(ips.ToArray());

                StartThread();

                // The flag is set once the host thread is launched. Exceptions from the host's own
                // Start on that thread do not reach the catch below.
                _isStart = true;

                //如果配置的IP不是本机IP，那么启动一个线程扫描本机IP地址，每隔三秒执行一次
                if (!IsLocalhostIp(Config.Ip))
                {
                    // A loopback IP never counts as local, because the interface list excludes
                    // loopback addresses. A configured 127.x address therefore also starts this
                    // scanner.
                    _scanIp = true;
                    var t = new Thread(ScanAddress);
                    t.Start();
                }
            }
            catch (Exception ex)
            {
                Logger.ErrorException(ex);
                _isStart = false;

            }
            return _isStart;
        }
        /// <summary>
        /// 使用创建的WebAPI实例创建线程
        /// </summary>
        private void StartThread()
        {
            ThreadServer = new Thread(StartServer);

            ThreadServer.Start();
        }
        /// <summary>
        /// 创建服务线程
        /// </summary>
        /// <param name="ips">监听地址集</param>
        /// <returns></returns>
        private IWebHost CreateServer(string[] ips)
        {
            //创建WebHost实例，传入监听地址并注册启动类Startup
            return new WebHostBuilder().
                UseUrls(ips)//监听网络地址，把需要监听的网络地址集传入WebHost实例
                .UseKestrel(options => {
                    //不限制请求体大小
                    options.Limits.MaxRequestBodySize = null;
                })
                .UseContentRoot(Directory.GetCurrentDirectory())//gets or sets the absolute path to the directory that contains the web host's contentfiles
                .UseStartup<Startup>()//注册启动类Startup
                .Build();//构建WebHost实例
        }

        /// <summary>
        /// 扫描IP地址
        /// </summary>
        private void ScanAddress()
        {
            // Runs until a rebuild succeeds or Stop clears the flag. The 3-second sleep in finally
            // runs after every pass, including failed ones.
            while (_scanIp)
            {
                try
                {
                    //如果配置的IP已是本机IP
                    if (IsLocalhostIp(Config.Ip))
                    {
                        //根据Config.Ip获取监听地址集
                        var ips = GetListenedIps(Config.Ip).Select(ip => $"http://{ip}:{Config.Port}");
                        //如果监听地址集数量大于1，则重启服务
                        if (ips.Count() > 1)
                        {
                            // On Windows, Count > 1 means the configured IP is now local and was
                            // added beside 127.0.0.1. On Linux the list is always just "+", so
                            // this never happens.
                            Logger.Info("Webapi : find ip " + Config.Ip + " ,restart webapi");
                            //停止WebApi
                            StopServer();
                            //重新创建监听服务
                            _server = CreateServer(ips.ToArray());
                            //开启服务线程
                            StartThread();

                            _scanIp = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.WarnException(ex);
                }
                finally
                {
                    //每隔3秒扫描一次
                    Thread.Sleep(3000);
                }
            }
        }

        /// <summary>
        /// 根据设置的IP获取监听地址集
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public List<string> GetListenedIps(string ip)
        {
            //如果IP输入为127.X.X.X且系统平台为Linux平台：
            if (ip.StartsWith("127") && ScadaEnvironment.IsLinux())
            {
                // "+" is Kestrel's wildcard host, so the server listens on all interfaces.
                return new List<string> { "+" };
            }
            var ips = new List<string> { ScadaEnvironment.IsLinux() ? "+" : "127.0.0.1" };
            if (!ScadaEnvironment.IsLinux() && !ip.StartsWith("127") && IsLocalhostIp(ip))
            {
                ips.Add(ip);
            }
            return ips;
        }

        /// <summary>
        /// 判断是否为本机IP或主机名
        /// </summary>
        /// <param name="hostNameOrAddress"></param>
        /// <returns></returns>
        public bool IsLocalhostIp(string hostNameOrAddress)
        {
            //获取当前主机名
            var hostName = Dns.GetHostName();

            //判断是否为本机IP或主机名
            return GetCurrentHostIpList().Any(ip => ip == hostNameOrAddress) || hostName == hostNameOrAddress;
        }

        /// <summary>
        /// 获取当前主机所有网络接口中非回环的IPv4地址
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetCurrentHostIpList()
        {
            // Collects every unicast IPv4 address from all interfaces, excluding loopback.
            return NetworkInterface.GetAllNetworkInterfaces().Select(p => p.GetIPProperties())
                .SelectMany(p => p.UnicastAddresses)
                .Where(p => p.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(p.Address))
                .Select(ip => ip.Address.ToString()
                );
        }

        /// <summary>
        /// Stop
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
            // Clears both flags before stopping, so the scanner loop ends at its next check. Any
            // exception is swallowed.
            try
            {
                _isStart = false;
                _scanIp = false;
                StopServer();
            }
            catch
            {
                // ignored
            }

            // Always false here, because _isStart was cleared above.
            return _isStart;
        }
        /// <summary>
        /// 启动服务
        /// </summary>
        private void StartServer()
        {
            _server.Start();
        }
        /// <summary>
        /// 停止服务
        /// </summary>
        private void StopServer()
        {
            //尝试终止服务线程
            try
            {
                // Any exception from Abort is swallowed, so the host is still stopped and disposed
                // below.
                ThreadServer?.Abort();
            }
            catch
            {
                // ignored
            }
            ThreadServer = null;
            if (_server != null)
            {
                // Waits up to 2 seconds for a graceful stop, then disposes the host regardless.
                _server.StopAsync().Wait(2000);
                _server.Dispose();
                _server = null;
            }
        }
        /// <summary>
        /// 退出
        /// </summary>
        /// <returns></returns>
        public bool Exit()
        {
            // Returns true without stopping anything; Stop does the shutdown.
            return true;
        }
    }

}
