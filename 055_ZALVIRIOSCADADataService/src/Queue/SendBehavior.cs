namespace ZALVIRIO.SCADA.DataService.Queue
{
    /// <summary>
    /// 队列发送消息模式
    /// </summary>
    public enum SendMode
    {
        /// <summary>
        /// 单项发送
        /// </summary>
        Oneway = 1,
        /// <summary>
        /// 异步发送
        /// </summary>
        Async = 2,
        /// <summary>
        /// 带回调发送
        /// </summary>
        Callback = 3,
    }
    /// <summary>
    /// 队列消费模式
    /// </summary>
    public enum ReceiveMode
    {
        /// <summary>
        /// 获取队列中存在的第一条消息
        /// </summary>
        FirstOffSet = 0,
        /// <summary>
        /// 获取队列中最新消息
        /// </summary>
        LastOffSet = 1
    }
}
