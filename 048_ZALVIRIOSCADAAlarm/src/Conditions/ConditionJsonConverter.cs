/*
 * Reads polymorphic condition configs. ReadJson loads the JSON into a JObject, CreateObject picks
 * the subclass from its ConditionType text, and Populate fills that instance's properties.
 * CanWrite is false, so writing uses normal serialization.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace ZALVIRIO.SCADA.Alarm.Conditions
{
    public class ConditionJsonConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(BaseAlarmConditionConfig);
        }

        public BaseAlarmConditionConfig CreateObject(JObject jObject, Type objectType)
        {
            var type = jObject.GetValue("ConditionType").ToString();

            // Matches the numeric text. "0", and any other text (including an enum name such as
            // Expression), gives AlarmNoneConditionConfig.
            switch (type)
            {
                case "0":
                    return new AlarmNoneConditionConfig();
                case "1":
                    return new AlarmExpressionConditionConfig();
                case "2":
                    return new AlarmStartStopConditionConfig();
                default:
                    return new AlarmNoneConditionConfig();
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jobj = serializer.Deserialize<JObject>(reader);

            var target = CreateObject(jobj, objectType);

            // Populating the instance chosen above keeps its concrete type. All property values,
            // including ConditionType, come from the same JSON.
            serializer.Populate(jobj.CreateReader(), target);

            return target;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {

        }
    }
}
