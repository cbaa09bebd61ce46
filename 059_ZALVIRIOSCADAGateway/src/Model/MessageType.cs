namespace ZALVIRIO.SCADA.Gateway.Model
{
    /// <summary>
    /// 消息类型
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        ///  数据上报
        /// </summary>
        DataReport,

        /// <summary>
        /// 探测内控程序是否已打开
        /// </summary>
        Ping,

        /// <summary>
        /// 内控程序是否已打开结果
        /// </summary>
        Pong,

        /// <summary>
        /// 订阅
        /// </summary>
        Subscribe,

        /// <summary>
        /// 取消订阅
        /// </summary>
        UnSubscribe,

        /// <summary>
        /// 请求服务
        /// </summary>
        Service,
        /// <summary>
        /// 响应
        /// </summary>
        Response,

        /// <summary>
        /// 数据补发
        /// </summary>
        DataIssue
    }

}
