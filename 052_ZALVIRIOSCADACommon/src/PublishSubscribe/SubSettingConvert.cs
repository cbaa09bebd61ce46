/*
 * Reads subscription settings polymorphically: the JSON object is loaded, its ClassType picks the
 * concrete SubSetting, and the serializer then fills that instance from the same JSON.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    public class SubSettingConvert : JsonConverter
    {
        /// <summary>
        /// With CanWrite false, writing falls back to the serializer's default handling.
        /// </summary>
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jo = JObject.Load(reader);

            try
            {
                var result = CreateObject(jo, objectType);
                serializer.Populate(jo.CreateReader(), result);
                return result;
            }
            catch (Exception ex)
            {
                // Any failure, such as an unknown or missing ClassType, is logged as a warning and
                // yields null instead of throwing.
                Logger.Warn(ex.ToString());
                return null;
            }
        }

        public virtual SubSetting CreateObject(JObject jObject, Type objectType)
        {

            SubSetting result;

            // The property name matches case-insensitively; a missing ClassType makes GetValue
            // return null, and the ToString call then throws, which ReadJson catches.
            switch (jObject.GetValue("ClassType", StringComparison.OrdinalIgnoreCase).ToString())
            {
                case "PushSubSetting":
                    result = new PushSubSetting();
                    break;
                case "PullSubSetting":
                    result = new PullSubSetting();
                    break;
                default:
                    throw new Exception("找不到合适的转化类型");
            }

            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
