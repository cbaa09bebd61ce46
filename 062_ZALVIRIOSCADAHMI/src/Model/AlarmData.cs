/*
 * Alarm payload sent to HMI clients, with a fixed "alarm" type and key, a creation timestamp and
 * an untyped Value. Newtonsoft.Json writes DataType and TimeStamp under the lowercase names in the
 * attributes, and properties are read by name through the shared extension helper.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Interfaces;
using ZALVIRIO.SCADA.HMI.Interfaces;
using System;

namespace ZALVIRIO.SCADA.HMI.Model
{
    /// <summary>
    /// 报警的数据
    /// </summary>
    public class AlarmData : ISMDCData, ITimeData
    {
        public string Source { get; set; } = "mellaria";

        [JsonProperty("datatype")]
        public string DataType { get; set; } = "alarm";

        [JsonProperty("time")]
        public DateTime TimeStamp { get; set; } = DateTime.Now;

        public string Key { get; set; } = "alarm";

        public object Value { get; set; }

        public object GetPropertyValue(string propertyName) => this.GetPropertyValueExtension<AlarmData>(propertyName);

        /// <summary>
        /// Writes by property name are refused: the method returns false and leaves the object
        /// unchanged.
        /// </summary>
        public bool SetPropertyValue(string propertyName, object value)
        {
            return false;
        }
    }
}
