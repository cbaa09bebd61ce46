using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Gateway.Helper;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.SuperSocket;
using ZALVIRIO.SCADA.SuperSocket.Message;
using ZALVIRIO.SCADA.SuperSocket.Rpc;

namespace ZALVIRIO.SCADA.Gateway.Monitor
{
    /// <summary>
    /// The listener's watch of the runner. It starts, stops and restarts the runner's service
    /// (MELLARIARun) through the OS command, and answers the runner's ListenMonitor on
    /// 127.0.0.1:RunnerMonitorPort (ReceiveHeartbeat, EnableMotor, ReceiveWebApiIpPort and the run
    /// commands). The runner's state is kept in the system tag SystemTagHelper.RunnerStateTagId:
    /// 1 running (a heartbeat came), 2 starting, 3 stopping, 4 stopped.
    /// </summary>
    public class MonitorRun : IDisposable
    {
        public const string RunnerServiceName = "MELLARIARun";

        private static MonitorRun _instance;
        private static readonly object _lock = new object();

        private readonly SocketServer _server;
        private readonly ILookup<string, LocalMethod> _methods;

        /// <summary>
        /// Set once the runner's WebAPI address reached the gateway; until then every heartbeat
        /// asks for it (NeedSendWebAPI).
        /// </summary>
        private volatile bool _webApiReceived;

        public static MonitorRun GetInstance()
        {
            lock (_lock)
            {
                return _instance ?? (_instance = new MonitorRun());
            }
        }

        /// <summary>
        /// Whether the runner asked to be watched (EnableMotor).
        /// </summary>
        public bool EnableMonitoring { get; private set; }

        public DateTime LastHeartbeatTime { get; private set; }

        private MonitorRun()
        {
            _methods = typeof(MonitorRun).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(m => m.ReturnType == typeof(InvokeMessage))
                .Select(m => new LocalMethod { MethodName = m.Name, ExecObj = this, Method = m, Handler = DynamicEmitCalls.GetMethodInvoker(m) })
                .ToLookup(m => m.MethodName);

            _server = new SocketServer(new SocketServerConfig { Ip = "127.0.0.1", ListenPort = DefaultPortInfos.RunnerMonitorPort });
            _server.MessageRecevied += Server_MessageRecevied;
            _server.Error += (s, e) => Logger.Warn("MonitorRun: " + e.Error);
            _server.Start();
        }

        private void Server_MessageRecevied(object sender, MessageArgs e)
        {
            try
            {
                var request = e.AppMessage.GetObject<RpcRequest>();
                if (request?.RequestId == null || request.RpcPara == null)
                {
                    return;
                }
                var method = _methods[request.RpcPara.MethodName ?? ""].FirstOrDefault();
                var value = method?.Invoke(request);
                var result = method == null
                    ? new Response<object> { Error = new Error("Monitor Method not found:" + request.RpcPara.MethodName) }
                    : value as Response<object> ?? new Response<object> { Data = value };
                result.RequestId = request.RequestId;
                e.AppSession.Send(result.JsonSerialize());
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }

        public InvokeMessage ReceiveHeartbeat()
        {
            LastHeartbeatTime = DateTime.Now;
            SystemService.GetInstance().SetProperty(SystemTagHelper.RunnerStateTagId, 1);
            return new InvokeMessage { IsSuccess = true, ReturnBody = _webApiReceived ? null : MonitorInfluxdb.NeedSendWebAPI };
        }

        public InvokeMessage EnableMotor()
        {
            EnableMonitoring = true;
            return new InvokeMessage { IsSuccess = true };
        }

        /// <summary>
        /// Hands the runner's WebAPI address to the gateway service, which registers its methods.
        /// </summary>
        public InvokeMessage ReceiveWebApiIpPort(WebapiConfig config)
        {
            var gatewayService = GatewayServiceManager.GetInstance().GatewayService;
            if (gatewayService == null)
            {
                return new InvokeMessage { IsSuccess = false, ErrorMsg = "GatewayService is not started" };
            }
            var result = gatewayService.ReceiveWebApiIpPort(config);
            _webApiReceived = result.IsSuccess;
            return result;
        }

        public InvokeMessage StartRun(string reason)
        {
            return RunCommand(reason, "启动", () =>
            {
                SystemService.GetInstance().SetProperty(SystemTagHelper.RunnerStateTagId, 2);
                ScadaEnvironment.OSCommand.MonitorHelperStartProcess(RunnerServiceName, reason, RunnerServiceName);
            });
        }

        public InvokeMessage StopRun(string reason)
        {
            return RunCommand(reason, "停止", () =>
            {
                _webApiReceived = false;
                ScadaEnvironment.OSCommand.MonitorHelperStopProcess(RunnerServiceName, reason, RunnerServiceName);
                SystemService.GetInstance().SetProperty(SystemTagHelper.RunnerStateTagId, 4);
            });
        }

        public InvokeMessage RestartRun(string reason)
        {
            var stop = StopRun(reason);
            return stop.IsSuccess ? StartRun(reason) : stop;
        }

        private InvokeMessage RunCommand(string reason, string action, Action command)
        {
            try
            {
                Logger.Info($"（{reason}）监听服务{action}运行时");
                command();
                return new InvokeMessage { IsSuccess = true };
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return new InvokeMessage { IsSuccess = false, ErrorMsg = $"（{reason}）监听服务{action}运行时，出现异常：{ex.Message}" };
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _server.Stop();
                if (_instance == this)
                {
                    _instance = null;
                }
            }
        }
    }
}
