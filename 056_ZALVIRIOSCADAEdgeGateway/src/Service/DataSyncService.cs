using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ZALVIRIO.SCADA.ApiCommon.Info;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.EdgeGateway.Helper;
using ZALVIRIO.SCADA.Helper;

namespace ZALVIRIO.SCADA.EdgeGateway.Service
{
    /// <summary>
    /// Reports this edge's state (EdgeBaseInfo) to every node it is registered with
    /// (DataCenterService/SyncEdgeInfo), every RetryInterval ms.
    /// </summary>
    public class DataSyncService : BaseService<DataSyncService>
    {
        private readonly DateTime _startTime = DateTime.Now;
        private AdvancedThread _thread;

        protected override bool Init()
        {
            return true;
        }

        public override bool Start()
        {
            IsRunning = true;
            var interval = BaseService<ListenService>.GetInstance().RegisterConfig?.RetryInterval ?? 10000;
            _thread = new AdvancedThread(Sync, interval > 0 ? interval : 10000, 1);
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

        private void Sync()
        {
            var listen = BaseService<ListenService>.GetInstance();
            var edge = BaseService<EdgeGatewayManager>.GetInstance().Edge;
            var project = edge?.ModuleContext?.Host;
            var info = new EdgeGatewayInfo()
            {
                Ip = listen.ClientIp,
                Port = RegisterService.WebapiConfig?.Port ?? 0,
                ServerId = Environment.MachineName,
                EdgeBaseInfo = new EdgeBaseInfo()
                {
                    Name = edge?.ModuleContext?.Host?.Name,
                    ProjectName = edge?.ModuleContext?.Host?.Name,
                    ProjectFullPath = edge?.ModuleContext?.HostDir,
                    IsRunning = edge?.IsRunning ?? false,
                    DeviceCount = GetCount(project, "IOCommand", "GetDeviceCount"),
                    TagCount = GetCount(project, "TagCommand", "GetTagCount"),
                    ServiceStartTime = _startTime,
                    MachineName = Environment.MachineName,
                    OSVersion = RuntimeInformation.OSDescription,
                    ServiceMemory = Process.GetCurrentProcess().WorkingSet64 / 1024.0 / 1024.0
                }
            };
            foreach (var item in listen.ServerInfos.Values)
            {
                ApiHelper.Post("DataCenterService", "SyncEdgeInfo", ApiHelper.ApiRequest(new object[] { info }, item.Token), item.Ip, item.Port, 5000);
            }
        }

        /// <summary>
        /// A count from the project's IO or Tag command (all groups and types); 0 when the project has
        /// no such module.
        /// </summary>
        private static int GetCount(IProject project, string commandName, string methodName)
        {
            if (project?.Objects != null && project.Objects.TryGetValue(commandName, out var command))
            {
                var methodInfo = command.GetType().GetMethod(methodName);
                if (methodInfo != null)
                {
                    return (int)DynamicEmitCalls.GetMethodInvoker(methodInfo).Invoke(command, new object[] { "" });
                }
            }
            return 0;
        }
    }
}
