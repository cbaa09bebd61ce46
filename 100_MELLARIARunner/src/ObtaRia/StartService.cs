/*
 * Loads and runs one project on the SCADA server host. Constructing StartService does all start-up
 * synchronously. It connects the WebSocket log client using the project's WebAPI port, loads and
 * initializes the project, then starts it. StopServer stops the project and then the log client.
 * Failures are logged rather than thrown, except that a server host error ends the process.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Gateway.Monitor;
using ZALVIRIO.SCADA.Server;
using MELLARIARunner;
using System;
using System.IO;
using System.Linq;

namespace ObtaRia
{
    /// <summary>
    /// 启动工程
    /// </summary>
    public class StartService
    {
        private ServerHost _serverHost;
        private readonly string projectPath;
        /// <summary>
        /// Set only when the WebAPI port can be read. Otherwise it stays null and
        /// LoggerBase.WsLogClient is not set.
        /// </summary>
        private LogWebsocketClient _websocketClient;

        public StartService(string projectPath)
        {
            this.projectPath = projectPath;
            StartServer();
        }

        /// <summary>
        /// 启动服务
        /// </summary>
        private void StartServer()
        {
            try
            {
                // The log client is started before the project is loaded. Both happen only while
                // no host has been assigned.
                if (_serverHost == null)
                {
                    Logger.Info("ws日志服务正在启动");
                    SignalRLogInit();
                    Logger.Info("ws日志服务启动完成");

                    Logger.Info("工程正在初始化");
                    InitProject();
                    Logger.Info("工程初始化完成");
                }

                Logger.Info("工程正在启动");
                // The calls are null-conditional, so a missing host or project skips the start. A
                // load failure never reaches this line because InitProject rethrows it.
                _serverHost?.Project?.Start();
                Logger.Info("工程启动完成");
            }
            catch (Exception e)
            {
                Logger.Error($"工程启动失败：{e}");
            }
            // The runner's link to the listener (heartbeat, WebAPI address); null when the
            // global config turns monitoring off.
            ListenMonitor.GetInstance();
        }

        /// <summary>
        /// 关闭服务
        /// </summary>
        public void StopServer()
        {
            try
            {
                // The project is stopped before the log client, and both are stopped only when a
                // host was assigned.
                if (_serverHost != null)
                {
                    _serverHost?.Project?.Stop();
                    _websocketClient?.Stop();
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// 初始化工程
        /// </summary>
        private void InitProject()
        {
            try
            {
                _serverHost = ServerHost.GetInstance();
                // Subscribed before loading, so an Error raised while loading is already handled.
                _serverHost.Error += ServerHost_Error;
                _serverHost.LoadProject(projectPath);
                // A failed load is passed on to StartServer, which logs it and skips Init and
                // Start.
                if (_serverHost.Project == null)
                {
                    throw new Exception("工程加载失败");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }

            try
            {
                // Init failures are only printed, so StartServer still tries to start the project.
                _serverHost?.Project?.Init();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        private void ServerHost_Error(object sender, ExceptionArgs e)
        {
            Logger.ErrorException(e.Exception);
            // Any server host error ends the process with exit code 0.
            Environment.Exit(0);
        }

        /// <summary>
        /// 获取WebApi端口
        /// </summary>
        private int GetWebapiPort()
        {
            // ./Demo/Demo.sproj gives ./Demo and the config path ./Demo/Modules/DataService.scfg,
            // with separators turned into forward slashes.
            var projectDir = Path.GetDirectoryName(projectPath);
            if (string.IsNullOrWhiteSpace(projectDir))
            {
                throw new Exception("项目路径错误：" + projectPath);
            }

            var webapiJsonFile = Path.Combine(projectDir, "Modules", "DataService.scfg").Replace("\\", "/");
            if (!File.Exists(webapiJsonFile))
            {
                throw new Exception("DataService.scfg配置文件不存在");
            }

            // Finds the first DataLinks entry whose Name is WebAPILink and reads its
            // LinkConfig.Port; each missing level throws the same message. A missing Port yields
            // 0, because Convert.ToInt32 maps null to 0.
            var port = Convert.ToInt32(((((JsonConvert.DeserializeObject<JObject>(File.ReadAllText(webapiJsonFile)) ?? throw new Exception("WebApi配置信息不存在"))
                                          ["DataLinks"] ?? throw new Exception("WebApi配置信息不存在"))
                                          .FirstOrDefault(t => "WebAPILink".Equals(t["Name"]?.ToString())) ?? throw new Exception("WebApi配置信息不存在"))
                                          ["LinkConfig"] ?? throw new Exception("WebApi配置信息不存在"))
                                          ["Port"]);
            return port;
        }

        /// <summary>
        /// 启动SignalR
        /// </summary>
        private void SignalRLogInit()
        {
            try
            {
                var port = GetWebapiPort();
                _websocketClient = new LogWebsocketClient(port);
                _websocketClient.Start();
                // The client is registered with LoggerBase only after it has started, and only
                // when no step above threw.
                LoggerBase.WsLogClient = _websocketClient;
            }
            catch (Exception e)
            {
                // A missing or malformed config only logs a warning, and the project still loads
                // without the log client.
                Logger.WarnException(e);
            }
        }
    }
}
