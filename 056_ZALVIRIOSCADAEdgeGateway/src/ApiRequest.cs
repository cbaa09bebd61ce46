/*
 * Data shapes for the gateway's API. ApiRequest wraps positional parameters with a session token,
 * and ConfigManager builds one for each ClusterService call. DeviceInfo describes one device: its
 * channel, status, asset code, last scan time and optional API port.
 */
using System;

namespace ZALVIRIO.SCADA.EdgeGateway
{
    public class ApiRequest
    {
        public object[] Paras { get; set; }

        public string Token { get; set; }
    }

    public class DeviceInfo
    {
        public string Channel { get; set; }

        public string Name { get; set; }

        public string DevideGroupName { get; set; }

        public string FullName { get; set; }

        public string DeviceType { get; set; }

        public string DeviceStatus { get; set; }

        public string DeviceDesc { get; set; }

        public string ChannelStatus { get; set; }

        public string AssetsCode { get; set; }

        public bool Enable { get; set; }

        public DateTime LastScanTime { get; set; }

        public int? ApiPort { get; set; }
    }
}
