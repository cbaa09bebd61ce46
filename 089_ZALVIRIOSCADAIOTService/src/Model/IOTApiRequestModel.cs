/*
 * Shapes a JSON-RPC style request. The top level carries an id, the jsonrpc version and a method.
 * The params object names the target model, tag, service and app, and its args block carries the
 * operation's inputs. Every member is bound to JSON by its JsonProperty key.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Cache.Cfg;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOTService.Model
{
    public class IOTApiRequestModel
    {
        [JsonProperty("id")]
        public string ID { get; set; }
        [JsonProperty("jsonrpc")]
        public string JsonRpc { get; set; }
        [JsonProperty("method")]
        public string Method { get; set; }
        [JsonProperty("params")]
        public IOTApiRequestParamsModel Params { get; set; }

        #region

        public class IOTApiRequestParamsModel
        {
            [JsonProperty("args")]
            public ArgumentModel Args { get; set; }
            [JsonProperty("model")]
            public string Model { get; set; }
            [JsonProperty("tag")]
            public string Tag { get; set; }
            [JsonProperty("service")]
            public string Service { get; set; }
            [JsonProperty("app")]
            public string App { get; set; }
        }

        public class ArgumentModel
        {
            [JsonProperty("ids")]
            public List<string> Ids { get; set; }

            [JsonProperty("values")]
            public Dictionary<string, string> Values { get; set; }

            [JsonProperty("entityId")]
            public string EntityId { get; set; }

            /// <summary>
            /// 需要唤醒的通道
            /// </summary>
            [JsonProperty("channel")]
            public string Channel { get; set; }

            /// <summary>
            /// Filter and Properties are typed as object, so Json.NET fills them with whatever
            /// untyped token it builds, such as a JObject or JArray. Their contents must be
            /// inspected at runtime.
            /// </summary>
            [JsonProperty("filter")]
            public object Filter { get; set; }

            [JsonProperty("properties")]
            public object Properties { get; set; }
        }
        #endregion
    }
}
