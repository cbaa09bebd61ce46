/*
 * Generic API reply envelope that Newtonsoft.Json writes with the lowercase keys isSuccess, msg,
 * data and code. Here Code is a string, unlike the integer ResCode of the editor result type.
 * IsSuccess defaults to false.
 */
using Newtonsoft.Json;
using System;

namespace ZALVIRIO.SCADA.IOTService.Model
{
    public class ApiResult
    {
        #region Constructor

        public ApiResult()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// 是否成功
        /// </summary>
        [JsonProperty("isSuccess")]
        public Boolean IsSuccess { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [JsonProperty("msg")]
        public string Msg { get; set; }

        /// <summary>
        /// 返回对象
        /// </summary>
        [JsonProperty("data")]
        public Object Data { get; set; }

        /// <summary>
        /// 错误代码
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }

        #endregion
    }
}
