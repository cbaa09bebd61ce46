/*
 * Edge is the runner that loads the gateway's JSON config, controls the gateway's lifecycle and
 * exposes an EdgeCommand to outside callers. Load reads EdgeConfig from the file; if there is
 * none, it falls back to a one-node default and writes that back. Start passes the Edge and its
 * config to the EdgeGatewayManager singleton, which starts the services. EdgeCommand reads and
 * changes settings through the manager's shared EdgeConfig, and forwards cluster operations such
 * as login, node config and restarts to a ConfigManager.
 */
using ZALVIRIO.EdgeGateway;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Command;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.EdgeGateway.Config;
using ZALVIRIO.SCADA.EdgeGateway.Helper;
using ZALVIRIO.SCADA.EdgeGateway.Model;
using ZALVIRIO.SCADA.EdgeGateway.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.EdgeGateway
{
    public class Edge : Runner
    {
        public override string ClassType
        {
            // Built from the type's full name and its assembly's manifest module file name, joined
            // by a comma; any value assigned is discarded.
            get => typeof(Edge).FullName + "," + typeof(Edge).Assembly.ManifestModule.Name;
            set { }
        }
        public EdgeConfig Config { get; set; }
        private EdgeGatewayManager EdgeManager = null;

        public override bool Exit()
        {
            // Stops only an edge that is running, so calling Exit before Start or calling it twice
            // does nothing more.
            if (IsRunning) Stop();
            return true;
        }

        public override bool Init()
        {
            // Creating the command builds its ConfigManager, which immediately asks the manager
            // singleton for server config; if the manager holds no EdgeConfig yet, that call
            // yields an error result.
            Command = new EdgeCommand(this);
            return true;
        }

        private void Test()
        {
            // Default used when the file yields no config: one server node plus default
            // health-check settings, saved straight to FullFileName.
            Config = new EdgeConfig()
            {
                RegisterConfig = new Config.RegisterConfig()
                {
                    ServerInfos = new ServerInfo[1] {
                            new ServerInfo(){
                                Ip="127.0.0.1",
                                Port =9003,
                                Name="Node1"
                            }
                    }
                },
                HealCheckConfig = new HealCheckConfig(),
            };
            SaveAs(FullFileName);
        }

        public override bool Load(string fileName)
        {
            FileName = fileName;
            Repository = new JsonRepository(FileName);
            // The model type tells the repository what to deserialize into; when it produces no
            // EdgeConfig, the default from Test is built and saved.
            Repository.Load(typeof(EdgeConfig));
            Config = Repository.Model as EdgeConfig;
            if (Config == null)
            {
                Test();
            }
            return true;
        }

        public override bool SaveAs(string fileName)
        {
            // A new repository bound to the target file replaces the field on every save, so later
            // operations use the file last saved to.
            Repository = new JsonRepository(fileName);
            Repository.Model = Config;
            Repository.Save();
            return true;
        }

        public override bool Start()
        {
            ZALVIRIO.SCADA.Common.Log.Logger.Info("Edge 模组启动");
            // A second Start without a Stop in between returns false and leaves the running
            // manager untouched.
            if (IsRunning)
            {
                return false;
            }
            IsRunning = true;
            // After a Stop this yields a new manager, because the manager clears its singleton
            // when it stops. Edge and EdgeConfig must be set before the manager's Start, which
            // reads EdgeConfig.
            EdgeManager = BaseService<EdgeGatewayManager>.GetInstance();
            EdgeManager.Edge= this;
            EdgeManager.EdgeConfig = Config;
            EdgeManager.Start();
            return true;
        }

        public override bool Stop()
        {
            Logger.Info("Edge 模组停止");
            IsRunning = false;
            // Null when Stop runs before any Start.
            EdgeManager?.Stop();
            return true;
        }

        public override bool Save()
        {
            return SaveAs(FullFileName);
        }

        public void Restart()
        {
            // Stop resets IsRunning, so Start's guard lets the second call through.
            Stop();
            Start();
        }
    }

    public class EdgeCommand : BaseObject, IBaseCommand
    {
        /// <summary>
        /// One instance per command; it keeps the connected server and the LoginNode token between
        /// calls.
        /// </summary>
        private ConfigManager ConfigManager;
        private readonly Edge _edge;

        public EdgeCommand(Edge edge)
        {
            Name = "EdgeCommand";
            _edge = edge;
            ConfigManager = new ConfigManager(_edge);
        }

        #region svr设置监控程序参数

        /// <summary>
        /// svr统一使用该函数设置配置文件参数。J对象绑定用。
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        public bool SetConfig(Dictionary<string, string> config)
        {
            try
            {
                var _config = BaseService<EdgeGatewayManager>.GetInstance().GetConfig();
                foreach (var item in config)
                {
                    // Server-list keys are handled by ServerInfoAnalysis, which receives the whole
                    // dictionary rather than just this entry, so each matching key reapplies all
                    // the server entries.
                    if (item.Key.Contains("ServerInfo") && (item.Key.Contains("Name") || item.Key.Contains("Ip") || item.Key.Contains("Port") || item.Key.Contains("Status")))
                    {
                        _config.RegisterConfig.ServerInfos = ServerInfoAnalysis.ConvertToServerInfo(_config.RegisterConfig.ServerInfos, config);
                        continue;
                    }
                    // Other keys are property paths into the config. A path whose current value is
                    // null is skipped, so only properties that already hold a value can be set.
                    var obj = ReflectionHelper.GetValueByPath(_config, item.Key);
                    if (obj == null) continue;
                    // The string is converted to the runtime type of the current value; if that
                    // value is an int, "30" becomes 30. A failed conversion lands in the catch and
                    // returns false, but entries applied before it stay applied.
                    var t = Convert.ChangeType(item.Value, obj.GetType());
                    ReflectionHelper.SetValueByPath(_config, item.Key, t);
                }
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// 保存参数
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        public bool SaveConfig(Dictionary<string, string> config)
        {
            try
            {
                // Writes to disk only when SetConfig finished without an exception; the manager's
                // SaveConfig then saves its own config, which has just been updated.
                if (SetConfig(config))
                {
                    var mqttConfig = BaseService<EdgeGatewayManager>.GetInstance()?.GetConfig();
                    BaseService<EdgeGatewayManager>.GetInstance().SaveConfig(mqttConfig);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// svr统一使用该函数，获取配置文件所有参数。Gui绑定用。
        /// </summary>
        /// <returns></returns>
        public Newtonsoft.Json.Linq.JObject GetConfig()
        {
            // The refresh logs in to the configured nodes and may replace the server list with the
            // one the cluster reports, so the statuses below apply to that list.
            ConfigManager?.GetServerConfig();
            var config = BaseService<EdgeGatewayManager>.GetInstance()?.GetConfig();
            GetStatus(ref config);
            return Newtonsoft.Json.Linq.JObject.Parse(JsonHelper.TransferObjectJsonSerialize(config, false));
        }

        private void GetStatus(ref EdgeConfig _config)
        {
            // Probes each node by logging in with the stored credentials. Status becomes 0 when
            // there is no response, 1 when login succeeds, and 2 when the node answers with a
            // failure.
            var infos = _config.RegisterConfig.ServerInfos;
            LogUser user = new LogUser() { UserName= _config.RegisterConfig.UserName, Password= _config.RegisterConfig.Psw };
            var tasks = new Task[infos.Length];
            var i = 0;
            foreach (var item in infos)
            {
                #region
                // One task per node, each request with a 2000 ms timeout; the foreach variable is
                // a fresh copy per iteration, so each task works on its own node.
                tasks[i] = Task.Factory.StartNew(() =>
                {
                    var result = ApiHelper.Post<ApiResponse>("Login", user, item.Ip, item.Port,2000);
                    if (result == null) item.Status = 0;
                    else if (result.IsSuccess) item.Status = 1;
                    else item.Status = 2;
                });
                i++;
                #endregion
            }
            // Waits at most 5 seconds in total; a node whose probe is still running may show its
            // previous Status in the returned config.
            Task.WaitAll(tasks, 5000);
        }

        public void AddServerNode(ServerInfo node)
        {
            var edgeConfig=BaseService<EdgeGatewayManager>.GetInstance().EdgeConfig;
            // A node with the same Ip and Port counts as already present, and then nothing is
            // changed or saved.
            var node1 = edgeConfig.RegisterConfig.ServerInfos.Where(m => m.Ip == node.Ip && m.Port == node.Port).FirstOrDefault();
            if (node1 == null)
            {
                // The array is turned into a list to append the node, then stored back as an array
                // and saved through the manager.
                var nodeLs = edgeConfig.RegisterConfig.ServerInfos.ToList();
                nodeLs.Add(node);
                edgeConfig.RegisterConfig.ServerInfos = nodeLs.ToArray();
                BaseService<EdgeGatewayManager>.GetInstance().SaveConfig(edgeConfig);
            }
        }

        public void RemoveServerNode(ServerInfo node)
        {

            
        }


        public bool RestartService()
        {
            // Stops and restarts the whole edge, which creates a new manager; this command's
            // ConfigManager keeps its state.
            _edge?.Restart();
            return true;
        }
        #endregion

        #region 集群节点

        /// <summary>
        /// These members forward to ConfigManager; the ones that use ConnectServer need an earlier
        /// successful GetServerConfig or LoginNode.
        /// </summary>
        public ApiResponse GetServerConfig()
        {
            return ConfigManager?.GetServerConfig();
        }

        public ApiResponse SetServerConfig(Dictionary<string, string> config)
        {
            
            return ConfigManager.SetServerConfig(config);
        }

        public ApiResponse SaveServerConfig(Dictionary<string, string> config)
        {
            return ConfigManager.SaveServerConfig(config);
        }

        public ApiResponse RestartServer()
        {
            return ConfigManager.RestarServer();
        }

        public ApiResponse RestartNode(int index)
        {
            // index is a position in the server list the cluster last reported, not in the
            // configured list.
            return ConfigManager?.RestartNode(index);
        }

        public ApiResponse LoginNode(LogUser user)
        {
            return ConfigManager.LoginNode(user);
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        /// <returns></returns>
        public ApiResponse LogoutNode()
        {
            return ConfigManager.LogoutNode();
        }
        #endregion
    }
}
