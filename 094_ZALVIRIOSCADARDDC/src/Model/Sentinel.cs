namespace ZALVIRIO.SCADA.RDDC.Model
{
    /// <summary>
    ///几个 Sentinel 对象分别产生  SwitchProject,Monitor 状态转换的作用，其作用是常驻后台，防止界面卡住
    /// </summary>
    public enum Sentinel
    {
        /// <summary>
        /// 使用前必须预定锁
        /// 手动切换，主要的作用是切换主备后再通知备机切换自己，用于通知备机切换自己，自己不做什么事
        /// </summary>
        ManualSwitchSentinel,
        /// <summary>
        /// 被动切换，转换状态时启动，自己就会执行主备转换的
        /// </summary>
        PassiveSwitchSentinel,
        /// <summary>
        /// 切换状态时启动，加锁后再启动，以防止重复操作
        /// </summary>
        ReconnectSentinel
    }

    /// <summary>
    /// A background switch/reconnect job; ServiceManager starts it once and stops it when pre-empted.
    /// </summary>
    public interface ISentinel
    {
        void Start();
        void Stop();
    }
}
