/*
 * Carries one tag reading keyed by address ID, together with its raw value, timestamp and quality.
 */
using ZALVIRIO.SCADA.IOCore.Device;
using System;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    public class IOTagValueInfo
    {
        /// <summary>
        /// 标签地址ID
        /// </summary>
        public long AddressId { get; set; }
        /// <summary>
        /// 值
        /// </summary>
        public object Value { get; set; }
        /// <summary>
        /// 时间戳
        /// </summary>
        public DateTime TimeStamp { get; set; }
        /// <summary>
        /// 质量
        /// </summary>
        public DataQuality QualityStamp { get; set; }

        /// <summary>
        /// Both constructors start with Good quality; TimeStamp keeps default(DateTime) until it is
        /// set.
        /// </summary>
        public IOTagValueInfo()
        {
            QualityStamp = DataQuality.Good;
        }
        /// <summary>
        /// The value is stored as given, typed only as object.
        /// </summary>
        public IOTagValueInfo(long addressId, Object value)
        {
            AddressId = addressId;
            Value = value;
            QualityStamp = DataQuality.Good;
        }


    }
}
