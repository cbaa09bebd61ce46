/*
 * Runs the API gateway as one service: it loads JSON settings from a file beside the assembly,
 * starts a file server for the management UI, binds a Kestrel web host to the first free node
 * port, and then starts the supporting services in a fixed order. Stop tears these down and clears
 * the started flag so Start can run again, and Restart chains the two with a pause. SaveConfig
 * merges edited settings into the live Config object and writes it back to the same file. Helper
 * methods compare addresses against the host's IPv4 interfaces so the web host can be rebound to
 * specific URLs.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.ApiCommon.Info;
using ZALVIRIO.SCADA.ApiGateway.Common;
using ZALVIRIO.SCADA.ApiGateway.Config;
using ZALVIRIO.SCADA.ApiGateway.HMI;
using ZALVIRIO.SCADA.ApiGateway.Helper;
using ZALVIRIO.SCADA.ApiGateway.Service;
using ZALVIRIO.SCADA.ApiGateway.Service.Webapi;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace ZALVIRIO.SCADA.ApiGateway
{
    /// <summary>
    /// ApiGateway服务类(单例)
    /// </summary>
    public class ApiGatewayService : BaseService<ApiGatewayService>, IGatewayService
    {
        /// <summary>
        /// Created at the end of the constructor, so the constructor's early return leaves it null;
        /// Start uses it to test whether each node port is taken.
        /// </summary>
        PortHelper portHelper;
        /// <summary>
        /// web服务器
        /// </summary>
        IWebHost _server;
        /// <summary>
        /// 浏览器容器服务器
        /// </summary>
        NetCoreServerRun _hmiServer;
        AdvancedThread _thread;
        DataCenterService DataCenterService;
        HealCheckService HealCheckService;
        RegisterCenterService RegisterCenterService;
        LogService LogService;
        ClusterService ClusterService;
        ApiProxyService ApiProxyService;
        AuthorizeService AuthorizeService;
        /// <summary>
        /// 服务配置
        /// </summary>
        public ApiGatewayConfig Config { get; private set; }
        /// <summary>
        /// 边缘服务
        /// </summary>
        public EdgeInfoService EdgeServices { get; private set; }
        /// <summary>
        /// 运行服务
        /// </summary>
        public ServerInfo RunningServer { get; set; }
        /// <summary>
        /// Set in the constructor and reused by SaveConfig, so saves overwrite the file the
        /// constructor looked for.
        /// </summary>
        string _configFilePath;
        /// <summary>
        /// Set once the web host is launched and cleared by Stop or by a failed Start; Start
        /// returns early while it is true.
        /// </summary>
        bool _isStart;
        /// <summary>
        /// Loop condition for ScanAddress; the loop clears it itself after one rebind.
        /// </summary>
        bool _scanIp;

        /// <summary>
        /// Ensures a config file exists before loading: if it is missing, default JSON is written,
        /// and if the write still leaves no file, a warning is logged and the constructor returns
        /// with Config and portHelper still null.
        /// </summary>
        public ApiGatewayService()
        {
            var execPath = Assembly.GetExecutingAssembly().Location;
            var appPath = Path.GetDirectoryName(execPath);
            _configFilePath = Path.Combine(appPath, "ApiGateway.config");
            if (!File.Exists(_configFilePath))
            {
                var config = GetDefaultConfig();
                FileHelper.SaveFile(_configFilePath, config);
                if (!File.Exists(_configFilePath))
                {
                    Logger.Warn("服务端：配置文件不存在（" + _configFilePath + "）");
                    return;
                }
            }
            Load(_configFilePath);
            portHelper = new PortHelper(Logger);
        }

        protected override bool Init()
        {
            return true;
        }

        /// <summary>
        /// Builds the JSON written on first run: nodes Node1 to Node3 on the loopback address with
        /// port 9000 + i, so i = 1 gives Node1 on 9001 and i = 3 gives Node3 on 9003.
        /// HMIServerConfig is left unset here, and Start fills it in when needed.
        /// </summary>
        private string GetDefaultConfig()
        {
            var serverInfos = new List<ServerInfo>();
            for (int i = 1; i <= 3; i++)
            {
                var serverInfo = new ServerInfo()
                {
                    Name = string.Format("Node{0}", i),
                    Ip = "127.0.0.1",
                    Port = 9000 + i
                };
                serverInfos.Add(serverInfo);
            }

            ApiGatewayConfig config = new ApiGatewayConfig()
            {
                ServerInfos = serverInfos.ToArray()
            };


            config.RegisterCenterConfig = new RegisterCenterConfig()
            {
                Enable = true,
                Timeout = 5000,
                IsRegister = true
            };
            config.HealCheckConfig = new HealCheckConfig()
            {
                Enable = true,
                Interval = 10000,
                RetriesCount = 3
            };
            config.ApiProxyConfig = new ApiProxyConfig()
            {
                Enable = true,
                Timeout = 5000,
                RetryCount = 5,
                RetryInterval = 10000
            };
            config.PermissionConfig = new PermissionConfig()
            {
                AdminUser = "MELLARIA",
                AdminPsw = "MELLARIA"
            };
            config.NLogConfig = new NLogConfig()
            {
                Ip = "127.0.0.1",
                Port = ZALVIRIO.SCADA.Common.DefaultPortInfos.LogServicePort
            };
            return JsonHelper.JsonSerialize(config);
        }

        /// <summary>
        /// Logging starts first, and the edge handlers are attached before EdgeServices.Start so
        /// events raised during its start reach them. HealCheckService is configured early but
        /// started only after ClusterService and ApiProxyService. Each service comes from its
        /// type's Instance property, so a restart configures and starts the same instances again.
        /// </summary>
        private void StartService()
        {
            LogService = LogService.Instance;
            LogService.Config = Config.NLogConfig;
            LogService.Start();

            EdgeServices.RegisterEvent += EdgeServices_RegisterEvent;
            EdgeServices.UnRegisterEvent += EdgeServices_UnRegisterEvent;
            EdgeServices.Start();//启动服务有可能会读取文件数据。

            AuthorizeService = AuthorizeService.Instance;
            AuthorizeService.InitConfig(Config.PermissionConfig);
            AuthorizeService.Start();

            RegisterCenterService = RegisterCenterService.Instance;
            RegisterCenterService.InitConfig(Config.RegisterCenterConfig);
            RegisterCenterService.Start();

            HealCheckService = HealCheckService.Instance;
            HealCheckService.InitConfig(Config.HealCheckConfig);

            ClusterService = ClusterService.Instance;
            ClusterService.Start();
            //编辑配置文件可能会调用重启服务，重启服务时，service都实例化了
            ApiProxyService = ApiProxyService.Instance;
            ApiProxyService.InitConfig(Config.ApiProxyConfig);
            ApiProxyService.Start();

            // Falls back to an empty HealCheckConfig when the file had none; InitConfig above has
            // already received the possibly null value.
            if (Config.HealCheckConfig != null)
            {
                HealCheckService.Config = Config.HealCheckConfig;
            }
            else
            {
                HealCheckService.Config = new HealCheckConfig();
            }
            HealCheckService.Start();

            DataCenterService = DataCenterService.Instance;
            DataCenterService.Start();
            Logger.Info("路由初始化成功!");
        }

        /// <summary>
        /// The null-conditional calls let this run even when StartService never reached a given
        /// service.
        /// </summary>
        private void StopService()
        {
            LogService?.Stop();
            RegisterCenterService?.Stop();
            HealCheckService?.Stop();
            DataCenterService?.Stop();
            AuthorizeService?.Stop();
            ApiProxyService?.Stop();
            EdgeServices?.Stop();
            Logger.Info("网关停止!");
        }

        protected Thread ThreadServer { get; set; }

        /// <summary>
        /// Runs StartServer on a new thread whose reference StopServer later tries to abort and
        /// clears.
        /// </summary>
        private void StartThread()
        {
            ThreadServer = new Thread(StartServer);
            ThreadServer.Start();
        }

        /// <summary>
        /// Stops the UI file server, then the web host, then the services, and clears _isStart so
        /// the next Start performs a full startup. _hmiServer is used without a null check, so Stop
        /// expects an earlier Start.
        /// </summary>
        public override bool Stop()
        {
            _hmiServer.Stop();
            _thread?.Stop();
            StopServer();
            StopService();
            _isStart = false;
            return true;
        }

        /// <summary>
        /// LoadCache runs on every call, before the already-started check.
        /// </summary>
        public override bool Start()
        {
            EdgeServices = EdgeInfoService.Instance;
            EdgeServices.LoadCache();//读取数据，不要Start，Start会默认给所有边缘网关失联状态
            try
            {
                if (_isStart)
                {
                    return true;
                }
                //开启一个文件服务，提供运行管理平台的文件,把运行管理平台部署到webapi托管,提供多个端口
                if (Config.HMIServerConfig == null) Config.HMIServerConfig = new HMIServerConfig()
                {
                    Port = 9033,
                    RootDir = "microApp/my",
                    DefaultFileName = "index.html",
                    RequestPath = "/MELLARIA"
                };
                _hmiServer = new NetCoreServerRun(Config.HMIServerConfig);
                _hmiServer.Start();

                List<string> addrs = new List<string>();
                foreach (var s in Config.ServerInfos)
                {
                    var inUse = portHelper.portInUse(s.Port, PortType.TCP);
                    if (!inUse)//找到一个可用的端口
                    {
                        RunningServer = s;
                        addrs.Add(string.Format("Http://+:{0}", RunningServer.Port));
                        break;
                    }
                }
                Logger.Info(string.Format("RunningServer Http://+:{0}", RunningServer.Port));
                _server = CreateServer(addrs.ToArray());
                // The returned task is not awaited, so _isStart is set without waiting for the
                // host to finish starting.
                _server.StartAsync();
                _isStart = true;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                _isStart = false;
            }
            // Runs after both success and failure of the block above; only the already-started
            // return skips it.
            StartService();
            return _isStart;
        }

        private IWebHost CreateServer(string[] ips)
        {
            // Builds a Kestrel host on the given URLs with the request body size limit removed
            // (null disables it), content rooted at the current directory, and the pipeline
            // defined by Startup.
            return new WebHostBuilder()
                .UseUrls(ips)
                .UseKestrel(options => { options.Limits.MaxRequestBodySize = null; })
                .UseContentRoot(Directory.GetCurrentDirectory())
                .UseStartup<Startup>()
                .Build();
        }

        /// <summary>
        /// 扫描ip地址,如果发现主机ip地址变化，就重新启动webapi
        /// </summary>
        private void ScanAddress()
        {
            while (_scanIp)
            {
                try
                {
                    var ip = RunningServer.Ip;
                    var Port = RunningServer.Port;
                    if (IsLocalhostIp(ip))//判断是与否本地ip
                    {             
                        var urls = GetListenedIps(ip).Select(address => string.Format("http://{0}:{1}", address, Port));
                        if (urls.Count() > 1)//发生变化则重新启动webapi
                        {
                            Logger.Info("Webapi : find ip " + ip + " ,restart webapi");
                            StopServer();
                            _server = CreateServer(urls.ToArray());
                            StartThread();
                            _scanIp = false;
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
                finally
                {
                    Thread.Sleep(3000);
                }
            }
        }
        public List<string> GetListenedIps(string ip)
        {
            List<string> result = new List<string>() { "127.0.0.1" };
            if (IsLocalhostIp(ip))
            {
                result.Add(ip);
            }
            return result;
        }

        /// <summary>
        /// 判断是否为本机地址
        /// </summary>
        public bool IsLocalhostIp(string hostNameOrAddress)
        {
            string hostName = System.Net.Dns.GetHostName();
            var IpList = GetCurrentHostIpList();
            bool r = IpList.Any(ip => ip == hostNameOrAddress) || (hostName == hostNameOrAddress);
            return r;
        }
        public IEnumerable<string> GetCurrentHostIpList()
        {
            // Lazy query: the interfaces are read again each time the result is enumerated, and no
            // interface status filter is applied.
            return NetworkInterface.GetAllNetworkInterfaces()
                .Select(p => p.GetIPProperties())
                .SelectMany(p => p.UnicastAddresses)
                .Where(p => p.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(p.Address))
                .Select(ip => ip.Address.ToString());
        }

        private void StartServer()
        {
            _server.Start();
        }

        private void StopServer()
        {
            try
            {
                // Abort can throw, notably on runtimes that do not support it; the empty catch
                // lets StopServer go on to shut down the host below.
                ThreadServer?.Abort();
            }
            catch { }
            ThreadServer = null;
            if (_server != null)
            {
                // Waits at most 2 seconds for the stop, then disposes the host whether or not the
                // stop has finished.
                _server.StopAsync().Wait(2000);
                _server.Dispose();
                _server = null;
            }
        }

        /// <summary>
        /// Returns false and leaves Config untouched when the file is missing; malformed JSON
        /// throws from JsonConvert, and a file holding only null sets Config to null.
        /// </summary>
        public bool Load(string fileName)
        {
            if (!File.Exists(fileName)) return false;
            string json = File.ReadAllText(fileName);
            Config = JsonConvert.DeserializeObject<ApiGatewayConfig>(json);
            return true;
        }
        private void EdgeServices_UnRegisterEvent(EdgeGatewayInfo edgeInfo)
        {
            Logger.Info("注销成功" + edgeInfo.Ip);
        }

        private void EdgeServices_RegisterEvent(EdgeGatewayInfo edgeInfo)
        {
            Logger.Info(string.Format("注册成功{0}:{1},ServerId:{2}", edgeInfo.Ip, edgeInfo.Port, edgeInfo.ServerId));
        }

        public ApiGatewayConfig GetConfig()
        {
            return Config;
        }



        /// <summary>
        /// Copies the edited values into the live Config through Clone, so its sub-objects change
        /// in place and fields Clone skips, such as HMIServerConfig, keep their running values. The
        /// whole Config is then written as UTF-8 JSON. Any failure is rethrown as a plain Exception
        /// carrying only the original message, so the original type and stack trace are dropped.
        /// Running services are not restarted here.
        /// </summary>
        public void SaveConfig(ApiGatewayConfig config)
        {            
            try
            {
                config.Clone(this.Config);//拷贝
                var ss = JsonConvert.SerializeObject(Config);
                File.WriteAllText(_configFilePath,ss, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Waits 3 seconds between Stop and Start and returns true whatever Start returns.
        /// </summary>
        public override bool Restart()
        {
            Stop();
            Thread.Sleep(3000);
            Start();
            return true;
        }

        /// <summary>
        /// Empty; settings come from the file loaded in the constructor.
        /// </summary>
        public override void InitConfig(BaseConfig config)
        {
        }
    }

}
