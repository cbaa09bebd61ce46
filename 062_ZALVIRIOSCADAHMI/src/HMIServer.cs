/*
 * Runs the HMI module. Load reads HMIConfig from JSON and adds defaults. Start creates the
 * websocket wrapper manager, the main NetCoreRun service and one NetCoreServerRun per configured
 * port, and Stop tears them down so Start can build them again. Load must precede Start because
 * Start reads HMIConfig. The Guid created in Start is sent to each new websocket client in its
 * summary.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.HMI.Common;
using ZALVIRIO.SCADA.HMI.Interfaces;
using System.Security.Policy;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.PublishSubscribe;
using ZALVIRIO.SCADA.HMI.Run;
using ZALVIRIO.SCADA.HMI.WebSocketWrapper;
using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.HMI
{
    public class HMIServer : ZALVIRIO.SCADA.Common.Runner
    {
        private IHMIService _hmiService;

        private WsWrapperManager _wsWrapperManager;

        public Guid Guid { get; set; }

        public bool RunOnce => true;

        public override string ClassType
        {
            get
            {
                // Reports the type's full name plus the assembly's manifest module name; the
                // setter ignores assigned values.
                return typeof(HMIServer).FullName + "," + typeof(HMIServer).Assembly.ManifestModule.Name;
            }
            set
            {
            }
        }

        /// <summary>
        /// 配置信息
        /// </summary>
        public HMIConfig HMIConfig { get; set; }

        /// <summary>
        /// 退出
        /// </summary>
        /// <returns></returns>
        public override bool Exit()
        {
            return true;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public override bool Init()
        {
            Command = new HMICommand(this);
            return true;
        }

        /// <summary>
        /// Json配置文件加载
        /// </summary>
        /// <returns></returns>
        public override bool Load(string fileName)
        {
            Repository = new JsonRepository(fileName);
            Repository.Load(typeof(HMIConfig));

            // A missing or mistyped model falls back to a default config. Parent is set so that
            // HMIFolder can reach this server's project directory.
            HMIConfig = Repository.Model as HMIConfig ?? new HMIConfig();
            HMIConfig.Parent = this;
            if (HMIConfig.HMIServers == null)
            {
                HMIConfig.HMIServers = new List<HMIServerConfig>();

            }
            // An empty list gets one default server entry, so Start always has at least one port
            // to serve.
            if (HMIConfig.HMIServers.Count == 0)
            {
                HMIConfig.HMIServers.Add(new HMIServerConfig { Port = 30688, RootDir = "microApp/my", DefaultFileName = "index.html", RequestPath = "/MELLARIA" });
            }
            return true;
        }

        public override bool SaveAs(string fileName)
        {
            Repository = new JsonRepository(FullFileName) { Model = HMIConfig };
            Repository.Save();
            return true;
        }

        /// <summary>
        /// Extra web servers keyed by port; Stop clears it.
        /// </summary>
        internal Dictionary<int, IHMIService> HMIServers { get; set; } = new Dictionary<int, IHMIService>();
        /// <summary>
        /// 启动
        /// </summary>
        /// <returns></returns>
        public override bool Start()
        {
            Guid = Guid.NewGuid();
            _wsWrapperManager = new WsWrapperManager(ModuleContext.Host, this);
            _hmiService = new NetCoreRun(_wsWrapperManager, HMIConfig);
            foreach (var hmiServerConfig in HMIConfig.HMIServers)
            {
                // The first config for a port wins; later duplicates are skipped, and so are ports
                // already present from an earlier Start without Stop.
                if (HMIServers.ContainsKey(hmiServerConfig.Port))
                {
                    continue;
                }
                var hmiRun = new NetCoreServerRun(hmiServerConfig);
                HMIServers.Add(hmiServerConfig.Port, hmiRun);
            }
            // The main service starts before the extra servers, and its exceptions are not caught
            // here.
            _hmiService.Start();
            var allStarted = true;
            foreach (var kv in HMIServers)
            {
                // A server that fails to start is logged and the others still start; Start then
                // returns false.
                try
                {
                    kv.Value.Start();
                }
                catch (Exception ex)
                {
                    allStarted = false;
                    Logger.Error($"HMI server on port {kv.Key} failed to start: {ex}");
                }
            }

            HMIDevService.SwitchProject("7683", ServerHostManager.GetServerHost().Project.ProjectDir);

            return allStarted;
        }

        /// <summary>
        /// 停止
        /// </summary>
        /// <returns></returns>
        public override bool Stop()
        {
            _hmiService?.Stop();
            _hmiService = null;
            _wsWrapperManager = null;
            foreach (var kv in HMIServers)
            {
                try
                {
                    // A failing Stop on one server is ignored so that every server gets a stop
                    // call, and clearing the dictionary afterwards lets the next Start recreate
                    // them.
                    kv.Value.Stop();
                }
                catch (Exception)
                {
                }
            }

            HMIServers.Clear();
            return true;
        }
    }
}
