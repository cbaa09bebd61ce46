using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net;

namespace ZALVIRIO.SCADA.Common.Repository
{
    /// <summary>
    /// IP地址转换器
    /// </summary>
    public class IPAddressConverter : JsonConverter
    {

        /// <summary>
        /// 是否可以转换
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public override bool CanConvert(Type objectType)
        {
            // Only exact IPAddress qualifies, not subclasses.
            return objectType == typeof(IPAddress);
        }

        /// <summary>
        /// 输出JSON
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="value"></param>
        /// <param name="serializer"></param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var ip = (IPAddress)value;
            writer.WriteValue(ip.ToString());
        }
        /// <summary>
        /// 读取JSON
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="objectType"></param>
        /// <param name="existingValue"></param>
        /// <param name="serializer"></param>
        /// <returns></returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jToken = JToken.Load(reader);
            if (jToken.Type == JTokenType.Null)
            {
                return null;
            }
            // Parse throws on a malformed address.
            return IPAddress.Parse(jToken.Value<string>());
        }
    }
}
