/*
 * Registry entry for one edge gateway: its address, its registration and heartbeat times, a lost
 * count, its base info, and its devices keyed by string.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.ApiCommon.Info
{
    public class EdgeGatewayInfo
    {
        public string ServerId { get; set; }

        public string Ip { get; set; }

        public int Port { get; set; }

        public string ApiAddr { get; set; }

        public DateTime RegisterTime { get; set; }

        public EdgeBaseInfo EdgeBaseInfo { get; set; }

        public Dictionary<string, DeviceInfo> DeviceInfos_Pairs { get; set; }

        public DateTime LastHeartbeatTime { get; set; }

        public int LostCount { get; set; }

        public EdgeGatewayInfo()
        {
            // Created here so callers can add devices without a null check.
            DeviceInfos_Pairs = new Dictionary<string, DeviceInfo>();
        }
    }
}
