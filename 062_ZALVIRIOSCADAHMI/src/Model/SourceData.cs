/*
 * Payload for a named data-set value, shaped like TagData plus a SourceDataName. It has default
 * type "tag", a local creation timestamp, a key, a value and a value type, serialized under the
 * lowercase JSON names given in the attributes.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Interfaces;
using ZALVIRIO.SCADA.HMI.Interfaces;
using System;

namespace ZALVIRIO.SCADA.HMI.Model
{
    /// <summary>
    /// 设备数据集数据格式
    /// </summary>
    public class SourceData : ISMDCData, ITimeData
    {
        public string Source { get; set; } = "mellaria";

        [JsonProperty("datatype")]
        public string DataType { get; set; } = "tag";

        [JsonProperty("time")]
        public DateTime TimeStamp { get; set; } = DateTime.Now;
        public string SourceDataName { get; set; }
        public string Key { get; set; }

        [JsonProperty("valuetype")]
        public string ValueType { get; set; }

        public object Value { get; set; }

        public object GetPropertyValue(string propertyName) => this.GetPropertyValueExtension<SourceData>(propertyName);
        /// <summary>
        /// Property writes are not supported; the method returns false without touching the object.
        /// </summary>
        public bool SetPropertyValue(string propertyName, object value)
        {
            return false;
        }
    }
}
