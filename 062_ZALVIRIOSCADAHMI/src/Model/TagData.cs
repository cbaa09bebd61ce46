/*
 * Tag value payload sent to clients, built for example by DataSourceManager.GetData from a project
 * tag. Its ValueType setter shortens .NET type names before serialization, and property writes by
 * name are refused.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Interfaces;
using ZALVIRIO.SCADA.HMI.Interfaces;
using System;

namespace ZALVIRIO.SCADA.HMI.Model
{
    /// <summary>
    /// Tag数据格式
    /// </summary>
    public class TagData : ISMDCData,ITimeData
    {

        public string Source { get; set; } = "mellaria";

        [JsonProperty("datatype")]
        public string DataType { get; set; } = "tag";

        /// <summary>
        /// Set to local time when the object is created, not taken from the tag.
        /// </summary>
        [JsonProperty("time")]
        public DateTime TimeStamp { get; set; } = DateTime.Now;
        public string Key { get; set; }

        /// <summary>
        /// Left out of the JSON when null, so messages for plain tag values carry no property
        /// field.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Property { get; set; }

        string _valueType;
        [JsonProperty("valuetype")]
        public string ValueType
        {
            get => _valueType;
            // "System.Int32" becomes "Int32". The length check leaves the bare string "System."
            // unchanged, and null passes through as null.
            set
            {
                //去掉多余的前缀System.
                if (value?.StartsWith("System.") == true && value?.Length >= 8)
                {
                    _valueType = value.Substring(7);
                }
                else
                {
                    _valueType = value;
                }
            }
        }

        public object Value { get; set; }

        public object GetPropertyValue(string propertyName) => this.GetPropertyValueExtension<TagData>(propertyName);
        public bool SetPropertyValue(string propertyName, object value)
        {
            return false;
        }
    }
}
