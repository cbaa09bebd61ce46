namespace ZALVIRIO.SCADA.RDDC.Interface
{
    /// <summary>
    /// 会话组件，简要的说就是，它的实现必须是，两台机器的两个实例，执行订阅与订阅的响应的操作对象要是匹配的(其中一个订阅，另外一个实例就必须响应订阅)
    /// </summary>
    public interface IRddcSession
    {
        /// <summary>
        /// 是否启用了会话管理 
        /// </summary>
        bool Running { get; }

        /// <summary>
        /// 保存订阅时的ID，响应订阅时要匹配这个ID，不匹配就不响应，用于处理两个机器的原子操作的匹配问题
        /// </summary>
        int SubscribedId { get; set; }

        /// <summary>
        /// Start enables session management; Stop takes fromLocal so it can tell whether this side
        /// or the peer ended the session.
        /// </summary>
        void Start();
        /// <summary>
        /// 会话退出后，通过发送最后的消息来解除对方的锁定
        /// </summary>
        /// <param name="fromLocal"></param>
        void Stop(bool fromLocal);
    }
}
