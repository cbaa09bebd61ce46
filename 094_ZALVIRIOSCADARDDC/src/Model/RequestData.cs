/*
 * Carries one received request, made of the socket message arguments, the command string and its
 * headers. The constructor stores the given references as they are, so the headers dictionary is
 * shared with the caller.
 */
using System.Collections.Generic;
using ZALVIRIO.SCADA.SuperSocket.Message;

namespace ZALVIRIO.SCADA.RDDC.Model
{
    /// <summary>
    /// 请求包体
    /// </summary>
    public class RequestData
    {
        public MessageArgs MessageArgs { get; set; }
        public string Command { get; set; }
        public Dictionary<string, string> Headers { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="e"></param>
        /// <param name="command"></param>
        /// <param name="headers"></param>
        public RequestData(MessageArgs e, string command, Dictionary<string, string> headers)
        {
            MessageArgs = e;
            Command = command;
            Headers = headers;
        }
    }
}
