/*
 * Tag contract: a value with an initial value, a timestamp and a quality stamp, changing and
 * changed events, and separate update and write paths. The JsonConverter attribute routes
 * Newtonsoft serialization of ITag through BaseJsonConverter<ITag>. ITag<T> hides Value and
 * InitValue with T-typed versions and adds overloads that leave out quality, time and source.
 */
using System;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Object;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Common
{
    [JsonConverter(typeof(Repository.BaseJsonConverter<ITag>))]
    public interface ITag : IBaseObject
    {
        TagType TagType { get; set; }

        object InitValue { get; set; }
        object Value { get; set; }

        /// <summary>
        /// JsonIgnore keeps this out of Newtonsoft JSON, and the field also carries
        /// MessageJsonInclude; QualityStamp below is marked the same way.
        /// </summary>
        [MessageJsonInclude]
        [JsonIgnore]
        DateTime TimeStamp { get; set; }

        [MessageJsonInclude]
        [JsonIgnore]
        ushort QualityStamp { get; set; }
        bool IsReadOnly { get; set; }
        bool IsSysTag { get; set; }
        string ExtendedDomain { get; set; }
        bool IsSaveInitValue { get; set; }
        [JsonIgnore]
        Type ValueType { get; set; }
        event EventHandler<TagChangingEventArgs> ValueChanging;
        event EventHandler<TagChangedEventArgs> ValueChanged;

        /// <summary>
        /// Unlike WriteTagValue, this update path also takes the name of the update source.
        /// </summary>
        void UpdateTagValue(object value, ushort qualityStamp, DateTime timeStamp,string updateSourceName);

        void WriteTagValue(object value, ushort qualityStamp, DateTime timeStamp);

        void UpdateQAndS(DateTime timeStamp, ushort qualityStamp);

        void SetSystemTagValue(object value);
    }

    public interface ITag<T> : ITag where T : IComparable
    {
        new T InitValue { get; set; }
        new T Value { get; set; }

        void UpdateTagValue(T value);
        void UpdateTagValue(T value, ushort qualityStamp, DateTime timeStamp, string updateSourceName);

        void WriteTagValue(T value);
        void WriteTagValue(T value, ushort qualityStamp, DateTime timeStamp);
    }
}
