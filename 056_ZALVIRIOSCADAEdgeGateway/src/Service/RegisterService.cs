using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.ApiCommon.Info;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.EdgeGateway.Config;
using ZALVIRIO.SCADA.EdgeGateway.Helper;
using ZALVIRIO.SCADA.EdgeGateway.Model;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.SuperSocket.Rpc;

namespace ZALVIRIO.SCADA.EdgeGateway.Service
{
    /// <summary>
    /// Every RetryInterval ms: logs in to each node of RegisterConfig not yet registered and
    /// registers this edge there (RegisterCenterService/Register with RegisterInfo{Ip, ServerId,
    /// Port of this runner's WebAPI}).
    /// </summary>
    public class RegisterService : BaseService<RegisterService>
    {
        /// <summary>
        /// This runner's WebAPI (WebAPILink of Modules/DataService.scfg; 7666 when absent).
        /// </summary>
        public static WebapiConfig WebapiConfig { get; set; }

        public RegisterConfig RegisterConfig { get; set; }

        private ListenService ListenService;
        private AdvancedThread _thread;

        protected override bool Init()
        {
            ListenService = BaseService<ListenService>.GetInstance();
            return true;
        }

        public override bool Start()
        {
            IsRunning = true;
            WebapiConfig = ReadWebapiConfig(BaseService<EdgeGatewayManager>.GetInstance().Edge?.ModuleContext?.HostDir);
            _thread = new AdvancedThread(Register, RegisterConfig?.RetryInterval > 0 ? RegisterConfig.RetryInterval : 10000, 1);
            _thread.Start();
            return true;
        }

        public override bool Stop()
        {
            IsRunning = false;
            _thread?.Stop();
            ClearInstance();
            return true;
        }

        public override bool ReStart()
        {
            Stop();
            return Start();
        }

        private static WebapiConfig ReadWebapiConfig(string projectDir)
        {
            try
            {
                var file = Path.Combine(projectDir ?? string.Empty, "Modules", "DataService.scfg");
                var link = JObject.Parse(File.ReadAllText(file))["DataLinks"]?.FirstOrDefault(t => "WebAPILink".Equals(t["Name"]?.ToString()))?["LinkConfig"];
                if (link != null) return new WebapiConfig(link.Value<string>("Ip"), link.Value<int>("Port"));
            }
            catch (Exception e)
            {
                Logger.Debug("Edge: WebAPI配置读取失败 " + e.Message);
            }
            return new WebapiConfig("127.0.0.1", DefaultPortInfos.DefaultWebApi);
        }

        private void Register()
        {
            if (RegisterConfig == null || !RegisterConfig.Enabled) return;
            foreach (var server in RegisterConfig.ServerInfos ?? new ServerInfo[0])
            {
                if (!IsRunning || ListenService.ServerInfos.ContainsKey(ListenService.GetKey(server.Ip, server.Port))) continue;
                var login = ApiHelper.Post<LogUser>(string.Empty, "Login", new LogUser() { UserName = RegisterConfig.UserName, Password = RegisterConfig.Psw }, server.Ip, server.Port, 5000);
                if (!login.IsSuccess)
                {
                    server.Status = (int)ServerStatus.DisConnect;
                    continue;
                }
                var token = login.Data?.ToString();
                var clientIp = ListenService.GetClientIp(server.Ip, server.Port);
                var info = new RegisterInfo() { Ip = clientIp, Port = WebapiConfig.Port, ServerId = Environment.MachineName };
                var rs = ApiHelper.Post("RegisterCenterService", "Register", ApiHelper.ApiRequest(new object[] { info }, token), server.Ip, server.Port, 5000);
                if (rs.IsSuccess)
                {
                    server.Token = token;
                    server.Status = (int)ServerStatus.Connect;
                    ListenService.ClientIp = clientIp;
                    ListenService.ServerInfos[ListenService.GetKey(server.Ip, server.Port)] = new ListenServerInfo() { Ip = server.Ip, Port = server.Port, Token = token };
                    Logger.Info($"Edge: 已注册到服务节点{server.Ip}:{server.Port}");
                }
            }
        }
    }
}
