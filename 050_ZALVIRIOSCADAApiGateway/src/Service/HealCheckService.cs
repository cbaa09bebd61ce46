/*
 * Heartbeat tracking for edge gateways held in EdgeInfoService. Edges call HeartBeatCheck, which
 * ApiInvoke exposes because of its ApiService attribute; each call resets the edge's miss count
 * and stamps the current time. Start launches a background AdvancedThread that runs
 * ClientHeartbeatCheck with the configured Interval. That check counts a miss for each edge silent
 * longer than Timeout, and removes the edge once its misses exceed RetriesCount. Start needs
 * _config from InitConfig, and both checks use EdgeServices, which Init sets.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Service
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using ZALVIRIO.SCADA.ApiCommon.Common;
    using ZALVIRIO.SCADA.ApiCommon.Info;
    using ZALVIRIO.SCADA.ApiGateway.Config;
    using ZALVIRIO.SCADA.ApiGateway.Service.Webapi;
    using ZALVIRIO.SCADA.Helper;

    /// <summary>
    /// Heal Check Service.
    /// 心跳检查服务
    /// </summary>
    public class HealCheckService : BaseService<HealCheckService>
    {
        private Dictionary<string, DateTime> _lastHeartbeattime_Pairs;
        private Dictionary<string, DeviceInfo> _device_Pairs;
        private System.Collections.Concurrent.ConcurrentDictionary<string, EdgeGatewayInfo> _edgeBaseInfo_Pairs;

        private AdvancedThread _advanceThread;
        private HealCheckConfig _config;
        private EdgeInfoService EdgeServices;

        [ApiService]
        public ApiResponse HeartBeatCheck(string ip)
        {
            var ret = new ApiResponse();
            var data = 0;
            var result = JsonConvert.SerializeObject(data);

            // An IP is checked for existence before its record is fetched. If the record has gone
            // by the time of the fetch, the response is returned without IsSuccess or Data being
            // set.
            if (EdgeServices.CheckEdgeExists(ip))
            {
                EdgeGatewayInfo edge;
                if (EdgeServices.Edge_Pairs.TryGetValue(ip, out edge))
                {
                    ret.IsSuccess = true;
                    // On an edge's first heartbeat the stored time is still MinValue, so it is
                    // replaced with now. The caller then gets a real time rather than MinValue.
                    if (edge.LastHeartbeatTime == DateTime.MinValue)
                    {
                        edge.LastHeartbeatTime = DateTime.Now;
                    }
                    // Data carries the previous heartbeat time, read before the new stamp is
                    // written. Resetting LostCount here is the only thing that stops an edge from
                    // being removed.
                    ret.Data = edge?.LastHeartbeatTime;
                    edge.LostCount = 0;
                    edge.LastHeartbeatTime = DateTime.Now;
                }
            }
            else
            {
                // An IP that is not registered still gets success, but with Data set to MinValue,
                // which lets the caller tell it apart from a registered edge.
                ret.IsSuccess = true;
                ret.Data = DateTime.MinValue;
            }

            return ret;
        }
        private void ClientHeartbeatCheck()
        {
            var _edgeBaseInfo_Pairs = EdgeServices.Edge_Pairs.Values;

            foreach (var item in _edgeBaseInfo_Pairs)
            {
                var now = DateTime.Now;
                // Worked example: Timeout 5000 and an edge last seen 6 s ago gives one more miss.
                // With RetriesCount 3, the fourth pass in a row without a heartbeat removes the
                // edge. If _config is null, these lifted comparisons are false and nothing is
                // counted.
                if ((now - item.LastHeartbeatTime).TotalMilliseconds > (_config?.Timeout))
                {
                    item.LostCount++;
                    if (item.LostCount > _config?.RetriesCount)
                    {
                        EdgeServices.RemoveEdge(item.Ip);
                        Logger.Info("客户端离线超时，回收客户端" + item.Ip);
                    }
                }
            }
        }
        public override bool Restart()
        {
            return true;
        }

        public override bool Start()
        {
            // Builds the periodic worker from the configured Interval; this reads _config
            // directly, so InitConfig must have run with a HealCheckConfig.
            _advanceThread = new AdvancedThread(ClientHeartbeatCheck, _config.Interval, 10);
            _advanceThread.Start();

            return true;
        }
        public override bool Stop()
        {
            _advanceThread.Stop();

            return true;
        }
        protected override bool Init()
        {
            EdgeServices = EdgeInfoService.Instance;
            return true;
        }

        public override void InitConfig(BaseConfig config)
        {
            _config = config as HealCheckConfig;
        }
    }
}
