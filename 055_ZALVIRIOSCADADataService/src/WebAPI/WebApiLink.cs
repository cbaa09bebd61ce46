/*
 * Hosts an ASP.NET Core Kestrel web server as a data link whose lifetime follows Start and Stop.
 * Start builds listen URLs from the configured IP and port, builds the host, and starts it on a
 * separate thread. When the configured IP is not yet on this machine, a second thread checks every
 * three seconds until it appears, then stops the server and rebuilds it with that address added.
 * Both threads share the server field and its start thread, and StopServer waits for the start
 * thread before stopping and disposing the host.
 */
using System;
using Microsoft.AspNetCore.Hosting;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Helper;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;

namespace ZALVIRIO.SCADA.DataService.WebAPI
{
    public class WebApiLink : DataLink   // 底层核心对象需要在注释中标明
    {
        /// <summary>
        /// 说明：
        ///    1、ClassType属性返回的值必须为实现类的完整类名及类所在的程序集物理文件名，类名与文件名之间用逗号隔开
        ///    2、LinkConfig属性返回的对象必须与ClassType返回的类在同一程序集内（ClassType返回类所在程序集的清单中必须引用LinkConfig返回对象类型所在的程序集）
        /// </summary>
        #region 属性
        public override string ClassType
        {
            // Gives the full type name, a comma, then the assembly's module file name; any value
            // assigned is discarded.
            get { return typeof(WebApiLink).FullName + "," + typeof(WebApiLink).Assembly.ManifestModule.Name; }
            set { }
        }

        private WebApiConfig _linkConfig;

        public override LinkConfig LinkConfig
        {
            // The as cast in the setter turns a config of another type into null, so the next read
            // here replaces it with a default WebApiConfig.
            get => _linkConfig ?? (_linkConfig = new WebApiConfig());
            set => _linkConfig = value as WebApiConfig;
        }

        /// <summary>
        /// Uses the same backing field as LinkConfig, typed as WebApiConfig and kept out of JSON
        /// serialization.
        /// </summary>
        [JsonIgnore]
        internal WebApiConfig Config => _linkConfig ?? (_linkConfig = new WebApiConfig());
        #endregion

        #region 构造
        public WebApiLink()
        {
            Name = "WebAPILink";
        }
        #endregion

        #region 方法

        public override bool Init()
        {
            return true;
        }

        protected Thread ThreadServer { get; set; }
        private bool _isStart;
        private bool _scanIp;
        public override bool Start()
        {
            try
            {
                // A disabled config refuses to start, and a repeated call while running succeeds
                // without building a second host.
                if (!Config.Enable)
                    return false;
                if (_isStart)
                    return true;
                var listenedIps = GetListenedIps(Config.Ip).Select(ip => $"http://{ip}:{Config.Port}");
                foreach (var ip in listenedIps)
                {
                    Console.WriteLine(ip);
                }
                _server = CreateServer(listenedIps.ToArray());
                StartThread();
                _isStart = true;
                if (!IsLocalhostIp(Config.Ip) && Config.Ip != "127.0.0.1")
                {
                    _scanIp = true;
                    var thScan = new Thread(ScanAddress);
                    thScan.Start();
                }
            }
            catch (Exception ex)
            {
                // A failure while building or starting the host makes Start report the link as not
                // started.
                Logger.ErrorException(ex);
                _isStart = false;
            }

            return _isStart;
        }

        private void StartThread()
        {
            ThreadServer = new Thread(StartServer);
            ThreadServer.Start();
        }

        private IWebHost CreateServer(string[] ips)
        {
            // Setting MaxRequestBodySize to null removes Kestrel's request body size limit, and
            // the content root is the process working directory.
            var host = new WebHostBuilder()
                .UseUrls(ips)
                .UseKestrel(options =>
                {
                    //无限
                    options.Limits.MaxRequestBodySize = null;
                })
                .UseContentRoot(System.IO.Directory.GetCurrentDirectory())
                .UseStartup<Startup>()
                .Build();
            return host;
        }

        private void ScanAddress()
        {
            
            // Loops until the address is found or Stop clears _scanIp; every pass sleeps three
            // seconds, including passes that failed.
            while (_scanIp)
            {
                try
                {
                    if (IsLocalhostIp(Config.Ip))
                    {
                        var ips = GetListenedIps(Config.Ip).Select(ip => $"http://{ip}:{Config.Port}");

                        // For a local IP, GetListenedIps returns the wildcard plus that IP, so a
                        // count above one means the address is now present.
                        if (ips.Count() > 1)
                        {
                            Logger.Info($"Webapi : find ip {Config.Ip} ,restart webapi");
                            StopServer();
                            _server = CreateServer(ips.ToArray());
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
                    Thread.Sleep(3000);
                }

            }
        }

        public List<string> GetListenedIps(string ip)
        {
            if (ip == "127.0.0.1" && ScadaEnvironment.IsLinux())
            {
                return new List<string>()
                {
                    "+",
                };
            }
            List<string> ips = new List<string>();
            ips.Add("*");
            if (IsLocalhostIp(ip))
            {
                ips.Add(ip);
            }
            return ips;
        }
        
        public bool IsLocalhostIp(string hostNameOrAddress)
        {
            string hostName = Dns.GetHostName();
            // True when the value matches a non-loopback IPv4 unicast address of any interface, or
            // the machine's host name.
            return GetCurrentHostIpList().Any(ip => ip == hostNameOrAddress) || hostName == hostNameOrAddress;
        }

        public IEnumerable<string> GetCurrentHostIpList()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Select(p => p.GetIPProperties()).SelectMany(p => p.UnicastAddresses).Where(p => p.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !IPAddress.IsLoopback(p.Address)).Select(ip => ip.Address.ToString());
        }

        public override bool Stop()
        {
            try
            {
                // Clearing both flags first lets the scan loop end; after a normal stop this
                // returns false, and exceptions are swallowed.
                _isStart = false;
                _scanIp = false;
                StopServer();
            }
            catch
            {
                // ignored
            }
            return _isStart;
        }

        private IWebHost _server;

        private void StartServer()
        {
            _server.Start();
        }

        private void StopServer()
        {
            try
            {
                // Threads can't be aborted on .NET Core; the start thread is waited for, so the
                // server is not disposed under a start still running.
                ThreadServer?.Join();
            }
            catch
            {
                // ignored
            }
            ThreadServer = null;
            if (_server != null)
            {
                // Waits at most two seconds for a graceful stop, then disposes the host anyway and
                // clears the field so a later Start builds a new one.
                _server.StopAsync().Wait(2000);
                _server.Dispose();
                _server = null;
            }
        }

        public override bool Exit()
        {
            return true;
        }
        #endregion


        #region 底层核心对象接口实现
        /// <summary>
        /// The link has no child objects: lookups return null, key and value lists are empty, and
        /// every name counts as unique.
        /// </summary>
        public override IBaseObject this[string name] => null;

        public override List<string> GetKeys()
        {
            return new List<string>();
        }

        public override List<IBaseObject> GetValues()
        {
            return new List<IBaseObject>();
        }

        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            return true;
        }

        #endregion
    }
}
