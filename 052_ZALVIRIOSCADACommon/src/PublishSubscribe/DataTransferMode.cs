namespace ZALVIRIO.SCADA.Common.PublishSubscribe
{
    /// <summary>
    /// Whether data is pushed by the server or pulled by the client.
    /// </summary>
    public enum DataTransferMode
    {
        /// <summary>
        /// 推送方式
        /// </summary>
        Push,

        /// <summary>
        /// 客户端请求方式
        /// </summary>
        Pull
    }
}
