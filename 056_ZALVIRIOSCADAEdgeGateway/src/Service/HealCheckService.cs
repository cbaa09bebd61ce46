/*
 * Sends a periodic heartbeat to every server held in ListenService's ServerInfos and drops a
 * server's registration when it reports bad state or stops answering. Init fetches the
 * ListenService instance, and Start runs HeartBeatCheck on an AdvancedThread at the configured
 * interval. HealCheckConfig must be set before Start. Stop halts that thread and calls
 * ClearInstance, and ReStart is Stop followed by Start.
 */
using ZALVIRIO.EdgeGateway;
using ZALVIRIO.SCADA.Helper;
using System;
using System.Collections.Concurrent;
using System.Threading;
using ZALVIRIO.SCADA.EdgeGateway.Helper;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.EdgeGateway.Config;

namespace ZALVIRIO.SCADA.EdgeGateway.Service
{
    internal class HealCheckService : BaseService<HealCheckService>
    {

        Timer _timeHeartBeat;
        private HealCheckConfig _healCheckConfig;
        public HealCheckConfig HealCheckConfig
        {
            get { return _healCheckConfig; }
            set
            {
                if (this._healCheckConfig != value)
                {
                    this._healCheckConfig = value;
                }
            }
        }

        ListenService ListenService;

        public HealCheckService() 
        {
        }

        public event EventHandler Connected;
        public event EventHandler DisConnected;

        public ApiResponse GetState()
        {
            return new ApiResponse();
        }

        protected override bool Init()
        {
            ListenService = BaseService<ListenService>.GetInstance();
            return true;
        }
        AdvancedThread _thread;
        public override bool Start()
        {
            // The interval comes from HealCheckConfig, so a null config throws here.
            _thread = new AdvancedThread(HeartBeatCheck, _healCheckConfig.Interval, 1);
            _thread.Start();
            return true;
        }

        public override bool ReStart()
        {
            Stop();
            return Start();
        }

        public override bool Stop()
        {
            _thread.Stop();
            ClearInstance();
            return true;
        }

        private void HeartBeatCheck() 
        { 
            foreach (ListenServerInfo item in ListenService.ServerInfos.Values)
            {
                HeartbeatCheck(item);
            }
        }

        private void HeartbeatCheck(ListenServerInfo item)
        {
            // The payload is this gateway's "ip:port". If WebapiConfig is null the port part is
            // empty.
            var request = ApiHelper.ApiRequest(new object[] {
                $"{ListenService.ClientIp}:{RegisterService.WebapiConfig?.Port}"
            }, item.Token);
            ApiResponse response = ApiHelper.Post("HealCheckService", "HeartBeatCheck", request, item.Ip, item.Port, 5000);

            if (response.IsSuccess)
            {
                // A DateTime.MinValue result means the server no longer knows this client, so the
                // registration is removed. Data that is not a DateTime becomes null and fails the
                // check.
                if (response.Data as DateTime? == DateTime.MinValue)
                {
                    Common.Log.Logger.Info($"服务端{item.Ip}:{item.Port}信息异常，重新注册！");
                    ListenService.RemoveRegister(item);
                }              
                // Any successful reply resets the failure streak, even after a removal.
                item.ErrorCount = 0; 
            }
            else
            {
                item.ErrorCount += 1;
                // With HeartbeatTimeoutCount 3, the fourth failure in a row triggers this. The
                // count is not reset here, so each later failure logs again.
                if (item.ErrorCount > _healCheckConfig.HeartbeatTimeoutCount)
                {
                    Common.Log.Logger.Info($"与服务端{item.Ip}:{item.Port}的心跳异常，请检查网络,重新注册！");
                    // When IsReConnect is false the failure is only logged.
                    if (_healCheckConfig.IsReConnect)
                    {
                        ListenService.RemoveRegister(item);
                    }                 
                } 
            }
        }
    }
}
