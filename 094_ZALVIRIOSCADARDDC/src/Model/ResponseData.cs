namespace ZALVIRIO.SCADA.RDDC.Model
{
    /// <summary>
    /// 响应数据体
    /// </summary>
    public class ResponseData
    {
        /// <summary>
        /// 消息主体
        /// </summary>
        public string Body { get; set; }
        /// <summary>
        /// 默认true：响应包，false：请求包
        /// </summary>
        public bool IsResponse { get; set; } = true;

        /// <param name="body"></param>
        public ResponseData(string body)
        {
            Body = body;
        }
    }
}
