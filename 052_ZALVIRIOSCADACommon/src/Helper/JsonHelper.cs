using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Common.Helper
{
    /// <summary>
    /// JSON text and files of the project (Newtonsoft.Json; enums as numbers, loops ignored).
    /// The Transfer forms choose properties by [MessageJsonIgnore]/[MessageJsonInclude].
    /// </summary>
    public static class JsonHelper
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            Formatting = Formatting.Indented
        };

        public static string JsonSerialize(this object obj)
        {
            return JsonConvert.SerializeObject(obj, Settings);
        }

        public static object JsonDeserialize(string json, Type type)
        {
            return JsonConvert.DeserializeObject(json, type, Settings);
        }

        public static T JsonDeserialize<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        public static object JsonDeserializeFromFile(string fileName, Type type, Encoding encoding)
        {
            return JsonDeserialize(File.ReadAllText(fileName, encoding), type);
        }

        /// <summary>
        /// The form with a key is for encrypted files; only an empty key (a plain file) is
        /// supported.
        /// </summary>
        public static object JsonDeserializeFromFile(string fileName, Type type, Encoding encoding, string key)
        {
            CheckKey(key);
            return JsonDeserializeFromFile(fileName, type, encoding);
        }

        /// <summary>
        /// Writes the object as JSON and returns the text written.
        /// </summary>
        public static string JsonSerializeToFile(object obj, string fileName, Encoding encoding)
        {
            var json = JsonSerialize(obj);
            File.WriteAllText(fileName, json, encoding);
            return json;
        }

        public static string JsonSerializeToFile(object obj, string fileName, Encoding encoding, string key)
        {
            CheckKey(key);
            return JsonSerializeToFile(obj, fileName, encoding);
        }

        public static string TransferObjectJsonSerialize(this object obj, bool isDisenableJsonIgnore = false)
        {
            return JsonConvert.SerializeObject(obj, TransferSettings(isDisenableJsonIgnore));
        }

        public static object TransferObjectJsonDeserialize(this string json, Type type)
        {
            return JsonConvert.DeserializeObject(json, type, TransferSettings(true));
        }

        private static JsonSerializerSettings TransferSettings(bool isDisenableJsonIgnore)
        {
            return new JsonSerializerSettings
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                ContractResolver = new LimitPropsContractResolver { IsDisenableJsonIgnore = isDisenableJsonIgnore }
            };
        }

        private static void CheckKey(string key)
        {
            if (!string.IsNullOrEmpty(key))
                throw new NotSupportedException("encrypted JSON files are not supported");
        }
    }
}
