/*
 * Reads polymorphic JSON by creating the concrete T named in each object's ClassType property and
 * then filling it with the serializer. CanWrite is false, so the serializer does its default
 * output on write and never calls WriteJson. CanConvert accepts any type, so the converter applies
 * wherever it is attached.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Common.Repository
{
    /// <summary>
    /// 基础JSON转换器
    /// </summary>
    public class BaseJsonConverter<T> : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            try
            {
                // Any failure from here on, including a missing ClassType, is logged and turned
                // into default(T) rather than thrown.
                var jObject = JObject.Load(reader);
                var model = CreateObject(jObject, objectType);
                serializer.Populate(jObject.CreateReader(), model);
                return model;
            }
            catch (Exception e)
            {
                Logger.ErrorException(e);
                return default(T);
            }
        }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="jObject"></param>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public virtual T CreateObject(JObject jObject, Type objectType)
        {
            // ClassType is matched case-insensitively. A missing ClassType property makes ToString
            // throw, which ReadJson catches.
            var model = CreateInstanceHelper.CreateInstance<T>(jObject.GetValue("ClassType",StringComparison.OrdinalIgnoreCase).ToString());
            // The created type must be a strict subclass of the requested type. A ClassType naming
            // exactly objectType therefore also yields default(T).
            if (model == null || !model.GetType().IsSubclassOf(objectType))
            {
                return default(T);
            }
            return model;
        }
    }
}
