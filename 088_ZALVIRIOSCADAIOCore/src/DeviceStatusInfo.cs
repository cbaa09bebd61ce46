/*
 * Holds a mutable snapshot of one device's state for passing between callers: identity and path,
 * grouping, enable flag, status and message codes as bytes, tag count, timeout and scan timing.
 */
using System;

namespace ZALVIRIO.SCADA.IOCore
{
    public class DeviceStatusInfo
    {
        /// <summary>
        /// Defaults to local time at construction unless assigned.
        /// </summary>
        public DateTime TimeStamp { get; set; } = DateTime.Now;
        public string DeviceType { get; set; }
        public bool Enable { get; set; }
        public byte DeviceStatus { get; set; }
        public byte ChannelStatus { get; set; }
        public long TagCount { get; set; }
        public string DevicePath { get; set; }
        public byte DeviceMessage { get; set; }
        public string Description { get; set; }
        public string GroupName { get; set; }
        public string ChannelInfo { get; set; }
        public string DeviceInfo { get; set; }
        public int Timeout { get; set; }
        /// <summary>
        /// Stays DateTime.MinValue until assigned, unlike TimeStamp.
        /// </summary>
        public DateTime LastScanTime { get; set; }
        public string AssetsCode { get; set; }

        public void Add()
        {

        }

        public object GetPropertyValue(string propertyName)
        {
            return null;
        }

        public bool SetPropertyValue(string propertyName, object value)
        {
            return true;
        }
    }
}
