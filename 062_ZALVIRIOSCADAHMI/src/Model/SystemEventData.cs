/*
 * System event payload for clients, with a fixed "systemevent" type and key, a local creation
 * timestamp and an untyped Value, read by name through the shared GetPropertyValueExtension
 * helper.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Interfaces;
using ZALVIRIO.SCADA.HMI.Interfaces;
using System;

namespace ZALVIRIO.SCADA.HMI.Model
{
    /// <summary>
    /// 消息的数据
    /// </summary>
    public class SystemEventData : ISMDCData, ITimeData
    {
        public string Source { get; set; } = "mellaria";

        [JsonProperty("datatype")]
        public string DataType { get; set; } = "systemevent";

        [JsonProperty("time")]
        public DateTime TimeStamp { get; set; } = DateTime.Now;

        public string Key { get; set; } = "systemevent";

        public object Value { get; set; }

        public object GetPropertyValue(string propertyName) => this.GetPropertyValueExtension<SystemEventData>(propertyName);

        /// <summary>
        /// Always returns false; the object accepts no writes by property name.
        /// </summary>
        public bool SetPropertyValue(string propertyName, object value)
        {
            return false;
        }
    }
}
