/*
 * Carries one keyed value, together with its quality stamp and timestamp, between topic items and
 * channels; the DataContract attributes let it be serialized.
 */
using System;

namespace ZALVIRIO.SCADA.DataService
{
    [Serializable]
    [System.Runtime.Serialization.DataContract(Namespace = "ZalvirioSCADAWebAPI")]
    public class ValueItem
    {
        [System.Runtime.Serialization.DataMember] public string Key { get; set; }
        [System.Runtime.Serialization.DataMember] public object Value { get; set; }

        /// <summary>
        /// Tag 属性的质量标记
        /// </summary>
        [System.Runtime.Serialization.DataMember] public UInt16 QualityStamp { get; set; }

        /// <summary>
        /// Tag取值的时间戳
        /// </summary>
        [System.Runtime.Serialization.DataMember] public DateTime TimeStamp { get; set; }

        public ValueItem()
        {

        }

        /// <summary>
        /// This constructor leaves QualityStamp at 0 and TimeStamp at default(DateTime).
        /// </summary>
        public ValueItem(string key, object value)
        {
            Key = key;
            Value = value;
        }

        public ValueItem(string key, object value, UInt16 qualityStamp, DateTime timeStamp)
        {
            Key = key;
            Value = value;
            TimeStamp = timeStamp;
            QualityStamp = qualityStamp;
        }
    }
}
