/*
 * Builds acknowledgement replies. The full constructor stamps a fresh id and timestamp and copies
 * the reporter and request id. It then fills Data.Params from the optional value map and finally
 * writes the code, msg, error and process keys.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOTService.Model
{
    public class IOTResponseModel
    {
        /// <summary>
        /// The parameterless constructor leaves Data null, unlike the full constructor.
        /// </summary>
        public IOTResponseModel()
        {

        }
        public IOTResponseModel(string reporter, string requestid, string msg = "", string error = "", int process = 0, Dictionary<string, object> value = null, object extData = null, string funType = "EdgeProjectAck", string code = "200")
        {
            // The N format gives 32 hex digits with no hyphens.
            ID = Guid.NewGuid().ToString("N");
            Ts = MessageHelper.ToTs(DateTime.Now, true);
            Reporter = reporter;
            RequestId = requestid;
            Type = funType;

            // A new detail object comes with its own empty JObject, so Params can be indexed at
            // once.
            Data = new IOTResponseDtlModel();
            if (value != null)
            {
                foreach (var item in value)
                {
                    // Null values are stored as an explicit JSON null token, and every other value
                    // is converted with JToken.FromObject.
                    Data.Params[item.Key] = item.Value == null ? JValue.CreateNull() : JToken.FromObject(item.Value);
                }
            }
            // These four keys are written after the loop, so any caller entry named code, msg,
            // error or process is overwritten. Example: value {code: 500} still ends up with code
            // "200" unless the code argument is changed.
            Data.Params["code"] = code;
            Data.Params["msg"] = msg;
            Data.Params["error"] = error;
            Data.Params["process"] = process;

            Data.ExtData = extData;
        }
        /// <summary>
        /// 消息ID
        /// </summary>
        [JsonProperty("id")]
        public string ID { get; set; }
        /// <summary>
        /// 时间戳，使用SecondsFromEpoch编码
        /// </summary>
        [JsonProperty("ts")]
        public long Ts { get; set; }

        /// <summary>
        /// 发起方网关SN
        /// </summary>
        [JsonProperty("reporter")]
        public string Reporter { get; set; }
        /// <summary>
        /// 可选，业务流水号，绑定Request和Response消息，平台用作消息定位与RPC响应等环节
        /// </summary>
        [JsonProperty("requestId")]
        public string RequestId { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("data")]
        public IOTResponseDtlModel Data { get; set; }
    }

    public class IOTResponseDtlModel
    {
        [JsonProperty("dataType")]
        public string DataType { get; set; }

        [JsonProperty("extData")]
        public object ExtData { get; set; }

        [JsonProperty("params")]
        public JObject Params { get; set; } = new JObject();
    }
}
