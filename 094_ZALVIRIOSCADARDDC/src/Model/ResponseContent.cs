/*
 * Carries a reply as headers, a text body and a response state; the reference arguments are stored
 * without being copied.
 */
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.RDDC.Model
{
    /// <summary>
    /// 响应回来的包体对象
    /// </summary>
    public class ResponseContent
    {
        public Dictionary<string, string> Headers { get; set; }
        public string Content { get; set; }
        public ResponseState ResponseState { get; set; }

        /// <summary>
        /// 构造函数赋值
        /// </summary>
        /// <param name="headers"></param>
        /// <param name="content"></param>
        /// <param name="responseState"></param>
        public ResponseContent(Dictionary<string, string> headers, string content, ResponseState responseState )
        {
            Headers = headers;
            Content = content;
            ResponseState = responseState;
        }

        /// <param name="responseState"></param>
        public ResponseContent(ResponseState responseState)
        {
            // This overload sets only the state and leaves Headers and Content null, so readers
            // must allow for that.
            ResponseState = responseState;
        }
    }
}
