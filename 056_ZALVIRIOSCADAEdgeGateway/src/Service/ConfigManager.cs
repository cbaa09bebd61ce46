/*
 * ConfigManager keeps this gateway's connection to a cluster of server nodes. GetServerConfig
 * walks the configured nodes and logs in to each with the stored credentials. From the first node
 * that returns cluster config, it adopts that node as ConnectServer and that node's server list as
 * both the local and the persisted list. Set, save and restart calls then act on that list or on
 * ConnectServer, logging in again per node where needed, and list changes are written through
 * EdgeGatewayManager.SaveConfig. LoginNode and LogoutNode manage a separate user session whose
 * token is kept in _nodeToken.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.EdgeGateway;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.EdgeGateway.Config;
using ZALVIRIO.SCADA.EdgeGateway.Helper;
using ZALVIRIO.SCADA.EdgeGateway.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.EdgeGateway.Service
{
    public class ConfigManager
    {
        /// <summary>
        /// Current node list; replaced by config reads, cluster replies and merges of incoming
        /// settings.
        /// </summary>
        public ServerInfo[] ServerInfos { get;private set; }

        public ServerInfo ConnectServer { get; private set; }
        private int _curIndex = 0;
        private readonly Edge _edge;
        ListenService ListenService;

        string _nodeToken = null;

        /// <summary>
        /// The list the cluster last reported; RestartNode indexes into it, so it stays null until
        /// a GetPointConfig succeeds.
        /// </summary>
        ServerInfo[] _connectServerInfos;

        public ConfigManager(Edge edge)
        {
            _edge = edge;
            ListenService = BaseService<ListenService>.GetInstance();
            // Runs the full login and config fetch at construction, so creating this object makes
            // network calls.
            GetServerConfig();
        }

        public ApiResponse GetServerConfig()
        {
            // A null anywhere along the chain, as before the manager has a config, gives the error
            // result.
            ServerInfos = BaseService<EdgeGatewayManager>.GetInstance()?.EdgeConfig?.RegisterConfig?.ServerInfos;
            if (ServerInfos == null)
            {
                return ApiHelper.ApiError("网关服务节点配置为空!");
            }
            var en = 0;
            foreach (var item in ServerInfos)
            {
                // Nodes whose login yields no token are passed over; the first node whose config
                // fetch succeeds wins, and the nodes after it are not tried.
                var token = Login(item);
                #region
                if (!string.IsNullOrEmpty(token))
                {
                    item.Token = token;
                    var result = GetPointConfig(item, token);
                    item.Token = token;
                    if (result.IsSuccess)
                    {
                        ConnectServer = item;
                        ConnectServer.Status = 1;
                        _curIndex = en;
                        return result;
                    }
                    en++;
                }
                #endregion
            }
            return ApiHelper.ApiError("服务器连接失败!");
        }

        private ApiResponse GetPointConfig(ServerInfo item, string token)
        {
            
            ApiResponse apiResponse = new ApiResponse();
            var p = new object[0];
            ApiRequest request = new ApiRequest() { Paras = p, Token = token };
            // An empty parameter array, since the call needs only the token.
            apiResponse = ApiHelper.Post<ApiRequest>("ClusterService", "PointGetConfig", request, item.Ip, item.Port, 2000);
            if (apiResponse.IsSuccess)
            {
                // Data arrives as an untyped object, so it is serialized and deserialized again to
                // obtain the typed ServerInfos.
                ApiGatewayConfig config = JsonHelper.JsonDeserialize<ApiGatewayConfig>(JsonHelper.JsonSerialize(apiResponse.Data));
                ServerInfos = config.ServerInfos;
                _connectServerInfos = ServerInfos;
                var edgeConfig = BaseService<EdgeGatewayManager>.GetInstance().GetConfig();
                // The cluster's list replaces the local one both in memory and on disk.
                edgeConfig.RegisterConfig.ServerInfos = ServerInfos;
                BaseService<EdgeGatewayManager>.GetInstance().SaveConfig(edgeConfig);
                return apiResponse;
            }
            return apiResponse;
        }


        public ApiResponse SetServerConfig(Dictionary<string, string> config)
        {
            ApiResponse apiResponse = new ApiResponse();

            // Needs a connected server and at least one setting.
            if (ConnectServer == null || !config.Any())
            {
                return ApiHelper.ApiError("节点名称有误,配置失败!");
            }


            #region 保存集群端口信息
            //获取配置文件，包含ip，port
            if (config.Keys.Where(m => m.Contains("Ip") || m.Contains("Port") || m.Contains("Name")).FirstOrDefault() != null)
            {
                // Any key naming an Ip, Port or Name field merges the dictionary into the node
                // list. The list is saved before the settings are sent, so the broadcast reaches
                // the updated nodes.
                ServerInfos = ServerInfoAnalysis.ConvertToServerInfo(ServerInfos, config);
                SaveConfigServerInfo(ServerInfos);
                UpdateEdgeConfig();
            }
            #endregion

            // Sends the settings to every node in parallel.
            var task = new Task<ApiResponse>[ServerInfos.Length];
            var results = new ApiResponse[ServerInfos.Length];
            var p = new object[] { config };
            var i = 0;
            foreach (var item in ServerInfos)
            {
                task[i] = PostSave(config, item, "PointSetConfig");
                i++;
            }
            // WaitAll gives up after 5 seconds, but reading Result below still blocks until each
            // request finishes, so the real limit is the per-request timeouts. The call counts as
            // successful if any one node accepted it.
            Task.WaitAll(task, 5000);
            if (task.Where(m => m.Result.IsSuccess).FirstOrDefault() != null)
            {
                apiResponse.IsSuccess = true;
                apiResponse.Data = true;
            }
            return apiResponse;
        }

        /// <summary>
        /// 保存配置，需要重启服务才能生效
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        public ApiResponse SaveServerConfig(Dictionary<string, string> config)
        {
            // Data starts as false, so when no node succeeds the caller gets IsSuccess false and
            // Data false.
            ApiResponse apiResponse = new ApiResponse() { Data = false };

            if (ConnectServer == null)
            {
                return ApiHelper.ApiError("节点名称有误,配置失败!");
            }
            #region 保存集群端口信息
            //获取配置文件，包含ip，port
            if (config.Keys.Where(m => m.Contains("Ip") || m.Contains("Port")).FirstOrDefault() != null)
            {
                // Unlike SetServerConfig, only Ip or Port keys trigger the merge; a change to Name
                // alone is only sent to the nodes.
                ServerInfos = ServerInfoAnalysis.ConvertToServerInfo(ServerInfos, config);
                SaveConfigServerInfo(ServerInfos);
                UpdateEdgeConfig();
            }
            #endregion

            var task = new Task<ApiResponse>[ServerInfos.Length];
            var p = new object[] { config };
            var i = 0;
            foreach (var item in ServerInfos)
            {
                task[i] = PostSave(config, item, "PointSaveConfig");
                i++;
            }
            // Same any-node success rule as SetServerConfig, with a 10 second wait.
            Task.WaitAll(task, 10000);
            if (task.Where(m => m.Result.IsSuccess).FirstOrDefault() != null)
            {
                apiResponse.IsSuccess = true;
                apiResponse.Data = true;
            }
            return apiResponse;
        }

        /// <summary>
        /// Shape used to read the server list out of the PointGetConfig reply.
        /// </summary>
        public class ApiGatewayConfig
        {
            public ServerInfo[] ServerInfos { get; set; }
        }


        /// <summary>
        /// Writes the given list into the manager's config and saves it.
        /// </summary>
        private void SaveConfigServerInfo(ServerInfo[] serverInfos)
        {
            EdgeConfig edgeConfig = BaseService<EdgeGatewayManager>.GetInstance().GetConfig();
            edgeConfig.RegisterConfig.ServerInfos = serverInfos;
            BaseService<EdgeGatewayManager>.GetInstance().SaveConfig(edgeConfig);
        }

        private Task<ApiResponse> PostSave(Dictionary<string, string> config, ServerInfo item, string methodName = "PointSaveConfig")
        {
            // Each node gets its own login, so a node that rejects the stored credentials returns
            // a token error while the other nodes proceed; requests time out after 3000 ms.
            return Task<ApiResponse>.Factory.StartNew(() =>
            {
                object[] p = new object[] { config };

                var token = Login(item);
                if (string.IsNullOrEmpty(token))
                {
                    return ApiHelper.ApiError("token 无效！");
                }
                ApiRequest request = new ApiRequest() { Paras = p, Token = token };
                //发起请求
                return ApiHelper.Post<ApiRequest>("ClusterService", methodName, request, item.Ip, item.Port,3000);
            });
        }

        public ApiResponse RestartNode(int index)
        {
            ApiResponse apiResponse = new ApiResponse();
            var p = new object[] { };

            // Fails until a cluster config fetch has filled _connectServerInfos.
            if(_connectServerInfos == null || _connectServerInfos.Length==0)
            {
                return ApiHelper.ApiError("未获取到服务节点信息!");
            }
            if(_connectServerInfos.Length <= index)
            {
                return ApiHelper.ApiError("索引超出范围!");
            }

            var item=_connectServerInfos[index];
            // A fresh login supplies the token for the restart request.
            var token = Login(item);
            ApiRequest request = new ApiRequest() { Paras = p, Token = token};
            apiResponse = ApiHelper.Post<ApiRequest>("ClusterService", "PointRestartService", request, item.Ip, item.Port, 5000);
            return apiResponse;
        }

        private void UpdateNodeprop(string item, string value, ref ServerInfo newNode)
        {
            // Checked in this order, so a key containing both Ip and Port sets Ip. For example,
            // "ServerInfos[0].Port" with "9004" sets Port to 9004, and a non-numeric port value
            // throws.
            if (item.Contains("Ip"))
            {
                newNode.Ip = value;
            }
            else if (item.Contains("Port"))
            {
                newNode.Port = Convert.ToInt32(value);
            }
            else if (item.Contains("Name"))
            {
                newNode.Name = value;
            }
        }

        public ApiResponse RestarServer()
        {
            var p = new object[] { };
            // Reuses the token stored on ConnectServer by an earlier login instead of logging in
            // again.
            ApiRequest request = new ApiRequest() { Paras = p, Token = ConnectServer.Token };
            return ApiHelper.Post<ApiRequest>("ClusterService", "PointRestartService", request, ConnectServer.Ip, ConnectServer.Port, 5000);
        }

        private void UpdateEdgeConfig()
        {
            // Writes the current node list into the manager's config and saves it.
            var config = BaseService<EdgeGatewayManager>.GetInstance().EdgeConfig;
            config.RegisterConfig.ServerInfos = ServerInfos;
            BaseService<EdgeGatewayManager>.GetInstance().SaveConfig(config);
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public string Login(ServerInfo item)
        {
            // Credentials come from RegisterConfig, and the service name is empty, unlike the
            // ClusterService calls.
            var config = BaseService<EdgeGatewayManager>.GetInstance().EdgeConfig;
            LogUser user = new LogUser() { Password = config.RegisterConfig.Psw, UserName = config.RegisterConfig.UserName };
            var data = ApiHelper.Post<LogUser>(string.Empty, "Login", user, item.Ip, item.Port,5000);
            #region 修改登录用户
            if (data != null && data.IsSuccess)
            {
                // The token is the string form of Data. A non-empty token is also stored on the
                // node, where RestarServer reads it; failure or no response yields an empty
                // string.
                string token = data.Data.ToString();
                if (!string.IsNullOrEmpty(token))
                {
                    item.Token = token;
                }
                return token;
            }
            #endregion
            return string.Empty;
        }

        /// <summary>
        /// 设置站节点
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public ApiResponse LoginNode(LogUser user)
        {
            var config = BaseService<EdgeGatewayManager>.GetInstance().EdgeConfig;
            ServerInfos = config.RegisterConfig.ServerInfos;
            // Tries the supplied user against each configured node in order and stops at the first
            // node that accepts it.
            foreach (var item in ServerInfos)
            {
                var data = ApiHelper.Post<LogUser>(string.Empty, "Login", user, item.Ip, item.Port,5000);
                #region 修改登录用户
                if (data != null && data.IsSuccess)
                {
                    // Changed credentials are saved so that later Login calls use them.
                    if (user.UserName != config.RegisterConfig.UserName || user.Password != config.RegisterConfig.Psw)
                    {
                        config.RegisterConfig.UserName = user.UserName;
                        config.RegisterConfig.Psw = user.Password;
                        BaseService<EdgeGatewayManager>.GetInstance().SaveConfig(config);
                    }
                    ConnectServer = item;
                    // This token is kept apart from the per-node tokens, and it is the token
                    // LogoutNode sends.
                    _nodeToken = data.Data.ToString();
                    return new ApiResponse() { Data = true, IsSuccess = true };
                }
                #endregion
            }
            return ApiHelper.ApiError("用户登陆失败!");
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        /// <returns></returns>
        public ApiResponse LogoutNode()
        {
            // Sends the LoginNode token to whichever node is currently ConnectServer.
            return ApiHelper.Post<string>(string.Empty, "Logout", _nodeToken, ConnectServer.Ip, ConnectServer.Port,5000);
        }

        private int GetIndex(string tt)
        {
            // Returns the number between the first '[' and the last ']'; for example,
            // "ServerInfos[2].Ip" gives 2. Returns -1 when either bracket is missing, and
            // non-numeric content throws.
            if (!tt.Contains("[") || !tt.Contains("]"))
            {
                return -1;
            }
            int st = tt.IndexOf("[");
            int ed = tt.LastIndexOf("]");
            var index = Convert.ToInt32(tt.Substring(st + 1, ed - (st + 1)));
            return index;
        }

    }
}
