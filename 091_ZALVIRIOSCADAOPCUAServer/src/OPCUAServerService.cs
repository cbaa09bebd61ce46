using Newtonsoft.Json.Linq;
using Opc.Ua;
using Opc.Ua.Configuration;
using Opc.Ua.Server;
using ZALVIRIO.SCADA.Common.Log;
using System;

namespace ZALVIRIO.SCADA.OPCUAServer
{
    /// <summary>
    /// MELLARIA OPC UA Server里OPCUAServer服务：按SMDC发来的OPC UA服务端链接配置（其Name、
    /// LinkConfig.Port/UserName/Password、Items）建立地址空间并在 opc.tcp://localhost:Port 上提供服务。
    /// </summary>
    public class OPCUAServerService
    {
        private readonly OPCUAServer _oPCUAServer;
        private ApplicationInstance _application;

        /// <summary>
        /// SMDC发来的配置（OPC UA服务端链接的JSON）
        /// </summary>
        public JObject OPCUAServerConfig { get; set; }

        /// <summary>
        /// 运行中的节点管理器，未启动时为null
        /// </summary>
        public MELLARIANodeManager NodeManager { get; private set; }

        public OPCUAServerService(OPCUAServer oPCUAServer)
        {
            _oPCUAServer = oPCUAServer;
        }

        public bool Start()
        {
            if (OPCUAServerConfig == null || _application != null)
                return false;
            try
            {
                var linkConfig = OPCUAServerConfig["LinkConfig"] as JObject;
                var port = linkConfig?["Port"]?.Value<int>() ?? 7777;
                var server = new MELLARIAServer(linkConfig?["UserName"]?.Value<string>(), linkConfig?["Password"]?.Value<string>());
                var nodeManager = new MELLARIANodeManager(server, _oPCUAServer, OPCUAServerConfig);
                server.AddNodeManager(nodeManager);
                var application = new ApplicationInstance { ApplicationName = OPCUAServer.OPCUAServerStr, ApplicationType = ApplicationType.Server };
                application.Start(server, $"opc.tcp://localhost:{port}");
                NodeManager = nodeManager;
                _application = application;
                Logger.Info($"{OPCUAServer.OPCUAServerStr__OPCUAServerService}启动成功：opc.tcp://localhost:{port}，节点数{nodeManager.NodeCount}");
                return true;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return false;
            }
        }

        public bool Stop()
        {
            if (_application == null)
                return false;
            var server = _application.Server;
            _application.Stop();
            server?.Dispose();
            _application = null;
            NodeManager = null;
            Logger.Info($"{OPCUAServer.OPCUAServerStr__OPCUAServerService}停止");
            return true;
        }
    }

    /// <summary>
    /// 服务端：配置了用户名时只接受该用户名和密码登录，否则接受任何身份
    /// </summary>
    public class MELLARIAServer : StandardServer
    {
        private readonly string _userName;
        private readonly string _password;

        public MELLARIAServer(string userName, string password)
        {
            _userName = userName;
            _password = password;
        }

        public override bool ValidateUser(IUserIdentity identity)
        {
            if (string.IsNullOrEmpty(_userName))
                return true;
            return identity is UserIdentity user && user.TokenType == UserTokenType.UserName
                && user.DisplayName == _userName && (user.Password ?? string.Empty) == (_password ?? string.Empty);
        }
    }
}
