/*
 * Flat record that describes one device: its channel, its status strings, the edge node it belongs
 * to, an enable flag and the time it was last scanned.
 */
using System;

namespace ZALVIRIO.SCADA.ApiCommon.Info
{
    public class DeviceInfo : BaseInfo
    {
        public string ApiAddr { get; set; }

        public string Channel { get; set; }

        public string FullName { get; set; }

        public string DeviceType { get; set; }

        public string DeviceDesc { get; set; }

        public string DeviceStatus { get; set; }

        public string ChannelStatus { get; set; }

        public string AssetsCode { get; set; }

        public string EdgeId { get; set; }

        public string EdgeName { get; set; }

        public bool Enable { get; set; }

        /// <summary>
        /// This is a non-nullable DateTime, so it holds DateTime.MinValue until it is set.
        /// </summary>
        public DateTime LastScanTime { get; set; }

        public string DevideGroupName { get; set; }
        /// <summary>
        /// Nullable, so a device can leave the port unset.
        /// </summary>
        public int? ApiPort { get; set; }
    }
}
