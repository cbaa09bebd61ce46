/*
 * Defines the change messages raised for project nodes and reads them back from JSON. Each
 * subclass overrides ClassType with its own name, and that value is written out as a
 * discriminator. When reading, MsgConvert loads the whole JSON object, picks the concrete class
 * from ClassType and then fills it with Populate. CanWrite is false, so writing uses default
 * serialization. Object and TimeDataMsg.DataType are marked JsonIgnore and never appear in the
 * JSON.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Interfaces;
using ZALVIRIO.SCADA.Common.Helper;

namespace ZALVIRIO.SCADA.Common.Message
{
    /// <summary>
    /// The converter is attached here rather than registered in settings, so it handles reads of
    /// Msg-typed values.
    /// </summary>
    [JsonConverter(typeof(MsgConvert))]
    public class Msg : IJsonSerialize
    {
        /// <summary>
        /// 节点对象全拼
        /// </summary>
        [JsonIgnore]
        public IBaseObject Object { get; set; }

        /// <summary>
        /// 消息产生的来源
        /// </summary>
        public string MsgSource { get; set; }

        public string FullName { get; set; }

        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// Get-only with an initializer, so a deserialised instance keeps the value of the subclass
        /// CreateObject chose, whatever the JSON holds.
        /// </summary>
        public virtual string ClassType { get; } = "Msg";

        public string JsonSerialize()
        {
            return JsonHelper.TransferObjectJsonSerialize(this, true);
        }
    }

    public class ValueMsg : Msg
    {
        public object Value { get; set; }

        public object OldValue { get; set; }

        public string ValueType { get; set; }

        public override string ClassType { get; } = "ValueMsg";
    }

    public class PropertyMsg : Msg
    {
        public string PropertyName { get; set; }

        public object Value { get; set; }

        public string ValueType { get; set; }

        public object OldValue { get; set; }

        public override string ClassType { get; } = "PropertyMsg";
    }

    public class EventMsg : Msg
    {
        public string EventName { get; set; }

        public List<MsgArg> Args { get; set; }

        public override string ClassType { get; } = "EventMsg";
    }

    public class MsgArg
    {
        public object Value { get; set; }

        public string ValueType { get; set; }
    }

    public class CollectionMsg : Msg
    {
        public string EventName { get; set; }

        public object Item { get; set; }

        public override string ClassType { get; } = "CollectionMsg";
    }

    public class TimeDataMsg : Msg
    {
        public override string ClassType { get; } = "TimeDataMsg";

        public ITimeData TimeData { get; set; }

        [JsonIgnore]
        public Type DataType { get; set; }
    }

    /// <summary>
    /// Reads polymorphic Msg JSON by checking the ClassType discriminator; writing is left to the
    /// default serializer.
    /// </summary>
    public class MsgConvert : JsonConverter
    {
        public override bool CanWrite
        {
            get { return false; }
        }

        /// <summary>
        /// Returns true for any type; the type it handles is limited by where the attribute places
        /// it.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            // The whole object is buffered first so ClassType can be inspected before any target
            // instance exists.
            var jObject = JObject.Load(reader);
            try
            {
                // For {"ClassType":"EventMsg","EventName":"Start"} this creates an EventMsg, and
                // Populate then sets EventName to "Start".
                var target = CreateObject(jObject, objectType);
                // CreateReader gives a fresh reader over the buffered object, because the original
                // reader has already moved past it.
                serializer.Populate(jObject.CreateReader(), target);
                return target;

            }
            catch (Exception exception)
            {
                // Any failure, including an unknown or missing ClassType, is logged as a warning
                // and yields null instead of throwing to the caller.
                Log.Logger.Warn(exception.ToString());
                return null;
            }
        }

        /// <summary>
        /// The property name is matched ignoring case, but the value must match exactly. A missing
        /// ClassType makes GetValue return null, so ToString throws and ReadJson returns null. The
        /// value "Msg" of the base class also hits the default branch. The method is virtual, so
        /// subclasses can add more types.
        /// </summary>
        public virtual Msg CreateObject(JObject jObject, Type objectType)
        {
            switch (jObject.GetValue("ClassType", StringComparison.OrdinalIgnoreCase).ToString())
            {
                case "ValueMsg":
                    return new ValueMsg();
                case "PropertyMsg":
                    return new PropertyMsg();
                case "EventMsg":
                    return new EventMsg();
                case "CollectionMsg":
                    return new CollectionMsg();
                case "TimeDataMsg":
                    return new TimeDataMsg();
                default:
                    throw new Exception("找不到合适的转化类型");
            }


        }

        public override void  WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Never reached while CanWrite returns false.
            throw new NotSupportedException();
        }
    }
}
