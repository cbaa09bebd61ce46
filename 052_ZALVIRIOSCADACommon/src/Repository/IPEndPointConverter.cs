/*
 * Json.NET converter that writes an IPEndPoint as an object with Address and Port properties and
 * reads that shape back.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net;

namespace ZALVIRIO.SCADA.Common.Repository
{
    public class IPEndPointConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(IPEndPoint);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            IPEndPoint ipEndPoint = (IPEndPoint)value;
            writer.WriteStartObject();
            writer.WritePropertyName("Address");
            // The address goes through the serializer, so its JSON form depends on how that
            // serializer handles IPAddress.
            serializer.Serialize(writer, ipEndPoint.Address);
            writer.WritePropertyName("Port");
            writer.WriteValue(ipEndPoint.Port);
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null reads back as null, not as an endpoint.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            JObject jsonObject = JObject.Load(reader);
            IPAddress address = jsonObject["Address"].ToObject<IPAddress>(serializer);
            int port = jsonObject["Port"].Value<int>();
            return new IPEndPoint(address, port);
        }
    }
}
